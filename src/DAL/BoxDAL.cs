using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Cost.IDAL;

namespace Cost.DAL
{
    /// <summary>
    /// Fills a record from the page: each property from the element whose id is the property's name.
    /// </summary>
    public class DefaultBox : IBox
    {
        public IList Boxing(HtmlDocument hdoc, object model)
        {
            foreach (PropertyInfo p in model.GetType().GetProperties())
            {
                HtmlElement ele = hdoc.All[p.Name];
                if (ele != null) SetValue(model, p, ele);
            }
            return new ArrayList { model };
        }

        /// <summary>Fills a row's record: each cell names its element in "eleid", as prop or prop.N.</summary>
        public void Boxing(HtmlElement tr, HtmlDocument hdoc, object model)
        {
            foreach (HtmlElement td in tr.Children)
            {
                string eleid = td.GetAttribute("eleid");
                if (string.IsNullOrEmpty(eleid)) continue;
                HtmlElement ele = hdoc.GetElementById(eleid);
                string name = eleid.Split('.')[0];
                PropertyInfo p = model.GetType().GetProperty(name);
                if (ele != null && p != null) SetValue(model, p, ele);
            }
        }

        private static void SetValue(object model, PropertyInfo p, HtmlElement ele)
        {
            if (!p.CanWrite) return;
            string text = ele.GetAttribute("value");
            if (p.PropertyType.IsClass && p.PropertyType != typeof(string) && SqliteDb.KeyOf(p.PropertyType) != null)
            {
                // A reference to another record is entered as that record's key.
                object other = string.IsNullOrEmpty(text) ? null : Activator.CreateInstance(p.PropertyType);
                if (other != null) SqliteDb.KeyOf(p.PropertyType).SetValue(other, SqliteDb.FromText(text, SqliteDb.KeyOf(p.PropertyType).PropertyType), null);
                p.SetValue(model, other, null);
                return;
            }
            if (!(p.PropertyType.IsValueType || p.PropertyType == typeof(string))) return;
            if (string.IsNullOrEmpty(text) && SqliteDb.KeyOf(model.GetType()) == p) return;
            p.SetValue(model, SqliteDb.FromText(text, p.PropertyType), null);
        }
    }

    /// <summary>
    /// Writes a record into the page: each property into the element whose id is the property's name.
    /// </summary>
    public class DefaultUnBox : IUnBox
    {
        public object UnBoxing(HtmlDocument hdoc, object entity)
        {
            foreach (PropertyInfo p in entity.GetType().GetProperties())
            {
                HtmlElement ele = hdoc.All[p.Name];
                if (ele != null) ele.SetAttribute("value", SqliteDb.ToText(p.GetValue(entity, null)) ?? "");
            }
            return entity;
        }

        /// <summary>Row 0 is the header, so record i goes into row i+1.</summary>
        public object UnBoxing(HtmlElementCollection rows, HtmlDocument hdoc, IList entities)
        {
            for (int i = 0; i < entities.Count && i + 1 < rows.Count; i++)
            {
                object entity = entities[i];
                foreach (HtmlElement td in rows[i + 1].Children)
                {
                    string eleid = td.GetAttribute("eleid");
                    if (string.IsNullOrEmpty(eleid)) continue;
                    PropertyInfo p = entity.GetType().GetProperty(eleid.Split('.')[0]);
                    HtmlElement ele = hdoc.GetElementById(eleid);
                    if (p != null && ele != null) ele.SetAttribute("value", SqliteDb.ToText(p.GetValue(entity, null)) ?? "");
                }
            }
            return entities;
        }
    }
}
