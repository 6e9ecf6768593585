using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Cost.DAL
{
    /// <summary>
    /// A database kept in one XML file: a record element per entity, holding its public properties.
    /// The key is the property named "id" (or ending in "_id"); a new record gets the next free key.
    /// A property that holds another entity is kept as that entity's key; a list property is filled
    /// on load with the records of its item type that point back at the loaded record.
    /// </summary>
    public class XmlDb
    {
        private readonly string _file;
        private XElement _root;

        public XmlDb(string file)
        {
            _file = file;
        }

        private XElement Root
        {
            get
            {
                if (_root == null)
                    _root = File.Exists(_file) ? XElement.Load(_file) : new XElement("db");
                return _root;
            }
        }

        public void Commit()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            Root.Save(_file);
        }

        public void Close()
        {
            _root = null;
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

        private IEnumerable<XElement> Records(Type t)
        {
            return Root.Elements("record").Where(r => (string)r.Attribute("type") == t.FullName);
        }

        private XElement Find(Type t, object id)
        {
            string key = ToText(id);
            return Records(t).FirstOrDefault(r => (string)r.Attribute("key") == key);
        }

        private XElement ToElement(object entity)
        {
            Type t = entity.GetType();
            XElement r = new XElement("record", new XAttribute("type", t.FullName), new XAttribute("key", ToText(KeyOf(t).GetValue(entity, null))));
            foreach (PropertyInfo p in t.GetProperties())
            {
                if (!p.CanRead || !p.CanWrite || ListItemType(p.PropertyType) != null) continue;
                string text = ToText(p.GetValue(entity, null));
                if (text != null) r.Add(new XElement(p.Name, text));
            }
            return r;
        }

        private object FromElement(XElement r, Type t)
        {
            object entity = Activator.CreateInstance(t);
            foreach (PropertyInfo p in t.GetProperties())
            {
                if (!p.CanWrite) continue;
                Type item = ListItemType(p.PropertyType);
                if (item != null)
                {
                    if (!IsEntity(item)) continue;
                    PropertyInfo back = item.GetProperties().FirstOrDefault(ip => ip.PropertyType == t);
                    if (back == null) continue;
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(item));
                    string key = (string)r.Attribute("key");
                    foreach (XElement son in Records(item).Where(s => (string)s.Element(back.Name) == key))
                        list.Add(FromElement(son, item));
                    p.SetValue(entity, list, null);
                    continue;
                }
                XElement v = r.Element(p.Name);
                if (v == null) continue;
                if (IsEntity(p.PropertyType))
                {
                    XElement father = Find(p.PropertyType, v.Value);
                    if (father != null) p.SetValue(entity, FromElementFlat(father, p.PropertyType), null);
                }
                else
                    p.SetValue(entity, FromText(v.Value, p.PropertyType), null);
            }
            return entity;
        }

        /// <summary>A referenced record, with its plain values only, so references do not loop.</summary>
        private object FromElementFlat(XElement r, Type t)
        {
            object entity = Activator.CreateInstance(t);
            foreach (PropertyInfo p in t.GetProperties())
            {
                XElement v = r.Element(p.Name);
                if (v != null && p.CanWrite && ListItemType(p.PropertyType) == null && !IsEntity(p.PropertyType))
                    p.SetValue(entity, FromText(v.Value, p.PropertyType), null);
            }
            return entity;
        }

        public void Insert(object entity)
        {
            Type t = entity.GetType();
            PropertyInfo key = KeyOf(t);
            object id = key.GetValue(entity, null);
            if (id == null || id.Equals(FromText(null, key.PropertyType)))
            {
                int next = Records(t).Select(r => { int n; return int.TryParse((string)r.Attribute("key"), out n) ? n : 0; }).DefaultIfEmpty(0).Max() + 1;
                key.SetValue(entity, FromText(next.ToString(), key.PropertyType), null);
            }
            Root.Add(ToElement(entity));
        }

        public bool Exists(object entity)
        {
            Type t = entity.GetType();
            object id = KeyOf(t).GetValue(entity, null);
            return id != null && Find(t, id) != null;
        }

        public void Replace(object entity)
        {
            Type t = entity.GetType();
            XElement old = Find(t, KeyOf(t).GetValue(entity, null));
            if (old == null) throw new InvalidOperationException("No " + t.Name + " with that key to update");
            old.ReplaceWith(ToElement(entity));
        }

        public bool Remove(Type t, object id)
        {
            XElement r = Find(t, id);
            if (r == null) return false;
            r.Remove();
            return true;
        }

        /// <summary>Removes the records of the named type whose property has the value.</summary>
        public void RemoveWhere(string typeName, string property, string value)
        {
            foreach (XElement r in Root.Elements("record").Where(r => ((string)r.Attribute("type") == typeName || ((string)r.Attribute("type")).EndsWith("." + typeName))
                && ((property == "id" ? (string)r.Attribute("key") : (string)r.Element(property)) == value)).ToList())
                r.Remove();
        }

        public object Get(Type t, object id)
        {
            XElement r = Find(t, id);
            return r == null ? null : FromElement(r, t);
        }

        public IList All(Type t)
        {
            IList list = new ArrayList();
            foreach (XElement r in Records(t)) list.Add(FromElement(r, t));
            return list;
        }
    }
}
