using System;
using System.Collections;
using System.Reflection;
using Cost.IDAL;
using Cost.Utility;

namespace Cost.DAL
{
    /// <summary>
    /// The project database's actions. The file is read when a session opens and written after each change.
    /// </summary>
    public class ActionTemplate : IActionTemplate
    {
        private readonly XmlDb _db;
        private bool _useOldSession;

        public ActionTemplate(string file)
        {
            _db = new XmlDb(file);
        }

        public ActionTemplate() : this(UtilityStore.ProjectDbFile) { }

        public bool UserOldSession { set { _useOldSession = value; } }

        public void Save(object entity)
        {
            foreach (object item in Items(entity)) _db.Insert(item);
            _db.Commit();
        }

        public void SaveOrUpdate(object entity)
        {
            foreach (object item in Items(entity))
            {
                if (_db.Exists(item)) _db.Replace(item);
                else _db.Insert(item);
            }
            _db.Commit();
        }

        public void Update(object entity)
        {
            foreach (object item in Items(entity)) _db.Replace(item);
            _db.Commit();
        }

        public void Delete(object entity)
        {
            _db.Remove(entity.GetType(), XmlDb.KeyOf(entity.GetType()).GetValue(entity, null));
            _db.Commit();
        }

        public void Delete(object entity, string keyname, IList ids)
        {
            foreach (object id in ids) _db.RemoveWhere(entity.GetType().FullName, keyname, XmlDb.ToText(id));
            _db.Commit();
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
            foreach (string[] item in items) _db.RemoveWhere(item[0], item[1], item[2]);
            _db.Commit();
        }

        public void closeSession()
        {
            if (!_useOldSession) _db.Close();
        }

        private static IEnumerable Items(object entity)
        {
            return entity is IList ? (IList)entity : new object[] { entity };
        }
    }
}
