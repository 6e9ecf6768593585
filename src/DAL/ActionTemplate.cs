/*
 * Gives the project's screens save, update, delete and load calls on one SQLite file through
 * SqliteDb. Each write goes through _db.Run, so an entity or a whole list of them is written in
 * one transaction that is committed only if every item succeeds. Setting UserOldSession keeps the
 * connection open between calls, and closeSession then leaves it open.
 */
using System;
using System.Collections;
using System.Reflection;
using Cost.IDAL;
using Cost.Utility;

namespace Cost.DAL
{
    /// <summary>
    /// The project database's actions. Each call is a session of its own (one transaction); with UserOldSession the file stays open until closeSession.
    /// </summary>
    public class ActionTemplate : IActionTemplate
    {
        private readonly SqliteDb _db;
        private bool _useOldSession;

        public ActionTemplate(string file)
        {
            _db = new SqliteDb(file);
        }

        public ActionTemplate() : this(UtilityStore.ProjectDbFile) { }

        /// <summary>
        /// Also sets the database's Keep, so the connection opened by the next call stays open
        /// across later calls.
        /// </summary>
        public bool UserOldSession { set { _useOldSession = _db.Keep = value; } }

        public void Save(object entity)
        {
            _db.Run(() => { foreach (object item in Items(entity)) _db.Insert(item); });
        }

        public void SaveOrUpdate(object entity)
        {
            // Exists, Replace and Insert start their own Run, but inside this one they join its
            // transaction instead of committing on their own.
            _db.Run(() =>
            {
                foreach (object item in Items(entity))
                {
                    if (_db.Exists(item)) _db.Replace(item);
                    else _db.Insert(item);
                }
            });
        }

        public void Update(object entity)
        {
            _db.Run(() => { foreach (object item in Items(entity)) _db.Replace(item); });
        }

        public void Delete(object entity)
        {
            // The key is the property KeyOf finds, such as "id", read from the entity.
            _db.Remove(entity.GetType(), SqliteDb.KeyOf(entity.GetType()).GetValue(entity, null));
        }

        public void Delete(object entity, string keyname, IList ids)
        {
            // Each id is turned into text, so it matches how keys are stored.
            _db.Run(() => { foreach (object id in ids) _db.RemoveWhere(entity.GetType().FullName, keyname, SqliteDb.ToText(id)); });
        }

        public object Get(Type type, object id)
        {
            return _db.Get(type, id);
        }

        public object Load(Type type, object id)
        {
            object entity = _db.Get(type, id);
            if (entity == null) throw new ArgumentException("No " + type.Name + " with key " + id);
            return entity;
        }

        public IList LoadAll(Type type)
        {
            return _db.All(type);
        }

        public void SonDelete(IList items)
        {
            // Each item is a string array holding the type name, the property name and the value,
            // in the order RemoveWhere takes them.
            _db.Run(() => { foreach (string[] item in items) _db.RemoveWhere(item[0], item[1], item[2]); });
        }

        public void closeSession()
        {
            if (!_useOldSession) _db.Close();
        }

        private static IEnumerable Items(object entity)
        {
            // A list is written item by item; any other object is written as a single record.
            return entity is IList ? (IList)entity : new object[] { entity };
        }
    }
}
