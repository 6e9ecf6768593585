using System;
using System.IO;
using System.Windows.Forms;

namespace Cost.Utility
{
    /// <summary>
    /// Where the program keeps its files: the data folder with the databases, pages and configuration.
    /// </summary>
    public static class UtilityStore
    {
        private static string _dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");

        /// <summary>The data folder; the program's own data folder unless set otherwise.</summary>
        public static string DataDir
        {
            get { return _dataDir; }
            set { _dataDir = value; }
        }

        public static string LoginUserXml
        {
            get { return Path.Combine(DataDir, "loginuser.xml"); }
        }

        /// <summary>The file of one database.</summary>
        public static string DbFile(Cost.Enum.ConnEnum conn)
        {
            return Path.Combine(DataDir, "db", conn + ".db");
        }

        /// <summary>The file of the project database, which holds the records the forms edit.</summary>
        public static string ProjectDbFile
        {
            get { return Path.Combine(DataDir, "db", getDbName() + ".db"); }
        }

        public static string getDbName()
        {
            return "costproject";
        }
    }

    /// <summary>
    /// Main window parts that other screens read.
    /// </summary>
    public static class UtilityMainFrm
    {
        /// <summary>The label that shows the open project's name.</summary>
        public static Control PjName = new Label();
    }

    public static class UtilityPrint
    {
        /// <summary>Whether printed pages carry the project name.</summary>
        public static bool printpjname = true;
    }

    /// <summary>
    /// State shared while a grid row is built, read by HtmlElementInitDo for numbered fields.
    /// </summary>
    public static class UtilityMember
    {
        public static bool IsFirst { get; set; }
        public static bool IsMultNum { get; set; }
    }
}
