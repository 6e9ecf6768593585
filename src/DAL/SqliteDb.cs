using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Cost.DAL
{
    /// <summary>
    /// A database kept in one SQLite file: a table per entity type, named after the type, with a column per
    /// public property. The key is the property named "id" (or ending in "_id"), an integer that SQLite
    /// gives a new record. A property that holds another entity is kept as that entity's key; a list property
    /// is filled on load with the records of its item type that point back at the loaded record.
    /// Each call opens the file, works in one transaction and closes the file, unless Keep is set.
    /// </summary>
    public class SqliteDb
    {
        private readonly string _file;
        private readonly HashSet<Type> _tables = new HashSet<Type>();
        private SqliteConnection _conn;
        private SqliteTransaction _tx;

        public SqliteDb(string file)
        {
            _file = file;
        }

        /// <summary>When set, the connection stays open between calls until Close.</summary>
        public bool Keep { get; set; }

        public void Close()
        {
            if (_conn != null) _conn.Dispose();
            _conn = null;
        }

        /// <summary>Runs the work in one transaction; the outermost call commits, then closes the file unless Keep.</summary>
        public T Run<T>(Func<T> work)
        {
            bool outer = _tx == null;
            if (_conn == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                _conn = new SqliteConnection("Data Source=" + _file);
                _conn.Open();
            }
            try
            {
                if (outer) _tx = _conn.BeginTransaction();
                T result = work();
                if (outer) _tx.Commit();
                return result;
            }
            finally
            {
                if (outer)
                {
                    if (_tx != null) _tx.Dispose();
                    _tx = null;
                    if (!Keep) Close();
                }
            }
        }

        public void Run(Action work)
        {
            Run(() => { work(); return 0; });
        }

        public static PropertyInfo KeyOf(Type t)
        {
            PropertyInfo[] props = t.GetProperties();
            return props.FirstOrDefault(p => p.Name == "id") ?? props.FirstOrDefault(p => p.Name.EndsWith("_id"));
        }

        private static bool IsEntity(Type t)
        {
            return t.IsClass && t != typeof(string) && KeyOf(t) != null;
        }

        private static Type ListItemType(Type t)
        {
            if (t == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(t) || !t.IsGenericType) return null;
            return t.GetGenericArguments()[0];
        }

        public static string ToText(object value)
        {
            if (value == null) return null;
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (IsEntity(value.GetType())) return ToText(KeyOf(value.GetType()).GetValue(value, null));
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The text as a value of the type; empty text gives the type's default.</summary>
        public static object FromText(string text, Type t)
        {
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (string.IsNullOrEmpty(text)) return t == typeof(string) ? text : (t.IsValueType && u == t ? Activator.CreateInstance(t) : null);
            if (u == typeof(string)) return text;
            if (u.IsEnum) return System.Enum.Parse(u, text);
            if (u == typeof(bool) && (text == "on" || text == "1")) return true;
            return Convert.ChangeType(text, u, CultureInfo.InvariantCulture);
        }

        private static string Q(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>The stored properties: all readable and writable ones but lists.</summary>
        private static PropertyInfo[] Columns(Type t)
        {
            return t.GetProperties().Where(p => p.CanRead && p.CanWrite && ListItemType(p.PropertyType) == null).ToArray();
        }

        private static string SqlType(Type t)
        {
            if (IsEntity(t)) t = KeyOf(t).PropertyType;
            t = Nullable.GetUnderlyingType(t) ?? t;
            TypeCode c = t.IsEnum ? TypeCode.String : Type.GetTypeCode(t);
            return c >= TypeCode.SByte && c <= TypeCode.UInt64 ? "INTEGER" : c >= TypeCode.Single && c <= TypeCode.Decimal ? "REAL" : "TEXT";
        }

        private SqliteCommand Command(string sql, params object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, _conn, _tx);
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        private List<Dictionary<string, string>> Query(string sql, params object[] values)
        {
            List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
            using (SqliteCommand cmd = Command(sql, values))
            using (SqliteDataReader r = cmd.ExecuteReader())
                while (r.Read())
                {
                    Dictionary<string, string> row = new Dictionary<string, string>();
                    for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.IsDBNull(i) ? null : Convert.ToString(r.GetValue(i), CultureInfo.InvariantCulture);
                    rows.Add(row);
                }
            return rows;
        }

        private int Execute(string sql, params object[] values)
        {
            using (SqliteCommand cmd = Command(sql, values)) return cmd.ExecuteNonQuery();
        }

        /// <summary>Creates the type's table, or adds the columns it lacks; gives the quoted table name.</summary>
        private string Table(Type t)
        {
            string name = Q(t.Name);
            if (!_tables.Add(t)) return name;
            PropertyInfo key = KeyOf(t);
            Execute("CREATE TABLE IF NOT EXISTS " + name + " (" + string.Join(", ", Columns(t).Select(p =>
                Q(p.Name) + " " + (p.Name == key.Name ? "INTEGER PRIMARY KEY AUTOINCREMENT" : SqlType(p.PropertyType)))) + ")");
            HashSet<string> have = new HashSet<string>(Query("PRAGMA table_info(" + name + ")").Select(c => c["name"]));
            foreach (PropertyInfo p in Columns(t).Where(p => !have.Contains(p.Name)))
                Execute("ALTER TABLE " + name + " ADD COLUMN " + Q(p.Name) + " " + SqlType(p.PropertyType));
            return name;
        }

        /// <summary>Makes the tables of the types, as their properties are now.</summary>
        public void CreateTables(params Type[] types)
        {
            Run(() => { foreach (Type t in types) Table(t); });
        }

        private Dictionary<string, string> Find(Type t, object id)
        {
            return Query("SELECT * FROM " + Table(t) + " WHERE " + Q(KeyOf(t).Name) + " = @p0", ToText(id)).FirstOrDefault();
        }

        /// <summary>A record from its row; a flat one (a referenced record) gets its plain values only, so references do not loop.</summary>
        private object FromRow(Dictionary<string, string> row, Type t, bool flat)
        {
            object entity = Activator.CreateInstance(t);
            foreach (PropertyInfo p in t.GetProperties().Where(p => p.CanWrite))
            {
                Type item = ListItemType(p.PropertyType);
                string v;
                if (item != null)
                {
                    PropertyInfo back = flat || !IsEntity(item) ? null : item.GetProperties().FirstOrDefault(ip => ip.PropertyType == t);
                    if (back == null) continue;
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                    foreach (Dictionary<string, string> son in Query("SELECT * FROM " + Table(item) + " WHERE " + Q(back.Name) + " = @p0", row[KeyOf(t).Name]))
                        list.Add(FromRow(son, item, false));
                    p.SetValue(entity, list, null);
                }
                else if (!row.TryGetValue(p.Name, out v) || v == null) continue;
                else if (IsEntity(p.PropertyType))
                {
                    Dictionary<string, string> father = flat ? null : Find(p.PropertyType, v);
                    if (father != null) p.SetValue(entity, FromRow(father, p.PropertyType, true), null);
                }
                else
                    p.SetValue(entity, FromText(v, p.PropertyType), null);
            }
            return entity;
        }

        /// <summary>Adds the record; a record without a key gets the one SQLite gives it.</summary>
        public void Insert(object entity)
        {
            Type t = entity.GetType();
            PropertyInfo key = KeyOf(t);
            object id = key.GetValue(entity, null);
            bool newKey = id == null || id.Equals(FromText(null, key.PropertyType));
            PropertyInfo[] cols = Columns(t).Where(p => !newKey || p.Name != key.Name).ToArray();
            Run(() =>
            {
                Execute("INSERT INTO " + Table(t) + " (" + string.Join(", ", cols.Select(p => Q(p.Name))) + ") VALUES ("
                    + string.Join(", ", cols.Select((p, i) => "@p" + i)) + ")", cols.Select(p => (object)ToText(p.GetValue(entity, null))).ToArray());
                if (newKey) key.SetValue(entity, FromText(Query("SELECT last_insert_rowid() AS k")[0]["k"], key.PropertyType), null);
            });
        }

        public bool Exists(object entity)
        {
            Type t = entity.GetType();
            object id = KeyOf(t).GetValue(entity, null);
            return id != null && Run(() => Find(t, id) != null);
        }

        public void Replace(object entity)
        {
            Type t = entity.GetType();
            PropertyInfo key = KeyOf(t);
            PropertyInfo[] cols = Columns(t).Where(p => p.Name != key.Name).ToArray();
            object[] values = cols.Select(p => (object)ToText(p.GetValue(entity, null))).Concat(new object[] { ToText(key.GetValue(entity, null)) }).ToArray();
            int n = Run(() => Execute("UPDATE " + Table(t) + " SET " + string.Join(", ", cols.Select((p, i) => Q(p.Name) + " = @p" + i))
                + " WHERE " + Q(key.Name) + " = @p" + cols.Length, values));
            if (n == 0) throw new InvalidOperationException("No " + t.Name + " with that key to update");
        }

        public bool Remove(Type t, object id)
        {
            return Run(() => Execute("DELETE FROM " + Table(t) + " WHERE " + Q(KeyOf(t).Name) + " = @p0", ToText(id))) > 0;
        }

        /// <summary>Removes the records of the named type (full or short name) whose property has the value.</summary>
        public void RemoveWhere(string typeName, string property, string value)
        {
            string table = typeName.Substring(typeName.LastIndexOf('.') + 1);
            Run(() =>
            {
                if (Query("SELECT name FROM sqlite_master WHERE type = 'table' AND name = @p0", table).Count > 0)
                    Execute("DELETE FROM " + Q(table) + " WHERE " + Q(property) + " = @p0", value);
            });
        }

        public object Get(Type t, object id)
        {
            return Run(() =>
            {
                Dictionary<string, string> row = Find(t, id);
                return row == null ? null : FromRow(row, t, false);
            });
        }

        public IList All(Type t)
        {
            return Run(() =>
            {
                IList list = new ArrayList();
                foreach (Dictionary<string, string> row in Query("SELECT * FROM " + Table(t))) list.Add(FromRow(row, t, false));
                return list;
            });
        }
    }
}
