using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cost.Model;

namespace Cost.Utility
{
    /// <summary>
    /// Reads and changes the grid view configuration, itemview.xml: one element per model type.
    /// </summary>
    public static class UtilityItemView
    {
        private static string CfgFile
        {
            get { return Path.Combine(UtilityStore.DataDir, "itemview.xml"); }
        }

        public static XElement ItemViewCfg
        {
            get { return XElement.Load(CfgFile); }
        }

        /// <summary>The grid position of the column with this display name, or -1.</summary>
        public static int getColPostion(string name, SortedList viewHash)
        {
            foreach (int key in viewHash.Keys)
            {
                if (((ViewCol)viewHash[key]).name == name) return key;
            }
            return -1;
        }

        public static string getDisType(int key, SortedList viewHash)
        {
            ViewCol vc = viewHash[key] as ViewCol;
            return vc == null ? null : vc.distype;
        }

        public static string getSmpSearchColname(string assembly)
        {
            return (string)ItemViewCfg.Element(assembly).Attribute("smpsearch");
        }

        public static bool getStretchState(string assembly)
        {
            return (string)ItemViewCfg.Element(assembly).Attribute("stretch") == "true";
        }

        /// <summary>Keeps the chosen quick-search column for the model type.</summary>
        public static void ChangeItvCfg(string assembly, string colname)
        {
            XElement root = ItemViewCfg;
            root.Element(assembly).SetAttributeValue("smpsearch", colname);
            root.Save(CfgFile);
        }
    }
}
