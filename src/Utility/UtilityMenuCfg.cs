/*
 * Looks up menu entries in menu.xml and copies an entry's attributes into a MenuItemcfg. The file
 * is read afresh on every access. getMenuItemcfg finds an entry by father and item name and
 * returns a new object. getItemText finds one by its assembly attribute, fills the object passed
 * in and adds its father's text.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cost.Model;

namespace Cost.Utility
{
    /// <summary>
    /// Reads the menu configuration, menu.xml: father elements holding the item elements.
    /// </summary>
    public static class UtilityMenuCfg
    {
        public static XElement MenuCfg
        {
            get { return XElement.Load(Path.Combine(UtilityStore.DataDir, "menu.xml")); }
        }

        public static MenuItemcfg getMenuItemcfg(string fatherName, string itemName)
        {
            // First throws InvalidOperationException when no item of that name sits under a father
            // of that name; if several fathers share the name, their items are searched in
            // document order.
            XElement item = MenuCfg.Elements("father").Where(f => (string)f.Attribute("name") == fatherName)
                .Elements("item").First(i => (string)i.Attribute("name") == itemName);
            return ToCfg(item, new MenuItemcfg());
        }

        /// <summary>Fills the item's names and settings from the menu entry of its model type.</summary>
        public static void getItemText(MenuItemcfg micfg)
        {
            XElement item = MenuCfg.Descendants("item").FirstOrDefault(i => (string)i.Attribute("assembly") == micfg.assembly);
            // With no item for the assembly, the object is left as it was.
            if (item != null)
            {
                ToCfg(item, micfg);
                micfg.funtext = (string)item.Parent.Attribute("text");
            }
        }

        /// <summary>
        /// An absent attribute sets its field to null, since casting a null XAttribute to string
        /// gives null.
        /// </summary>
        private static MenuItemcfg ToCfg(XElement item, MenuItemcfg cfg)
        {
            cfg.itemname = (string)item.Attribute("name");
            cfg.itemtext = (string)item.Attribute("text");
            cfg.face = (string)item.Attribute("face");
            cfg.box = (string)item.Attribute("box");
            cfg.unbox = (string)item.Attribute("unbox");
            cfg.modelassembly = (string)item.Attribute("modelassembly");
            cfg.assembly = (string)item.Attribute("assembly");
            cfg.viewfrm = (string)item.Attribute("viewfrm");
            cfg.content = (string)item.Attribute("content");
            return cfg;
        }
    }
}
