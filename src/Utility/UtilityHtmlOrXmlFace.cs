using System.IO;
using System.Linq;
using System.Xml.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Cost.Utility
{
    /// <summary>
    /// Page and import-template files: import.xml names, per import key, the model type and its columns.
    /// </summary>
    public static class UtilityHtmlOrXmlFace
    {
        public static XElement ImportCfg(string viewfrm)
        {
            return XElement.Load(Path.Combine(UtilityStore.DataDir, "import.xml")).Elements("view")
                .First(v => (string)v.Attribute("name") == viewfrm);
        }

        /// <summary>Writes an .xls sheet whose first row holds the column names; required ones are red. Closes the stream.</summary>
        public static void GetTemplate(string viewfrm, FileStream fs)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet(viewfrm);
            IRow row = sheet.CreateRow(0);
            IFont red = book.CreateFont();
            red.Color = NPOI.HSSF.Util.HSSFColor.Red.Index;
            ICellStyle required = book.CreateCellStyle();
            required.SetFont(red);
            int i = 0;
            foreach (XElement col in ImportCfg(viewfrm).Elements("col"))
            {
                ICell cell = row.CreateCell(i++);
                cell.SetCellValue((string)col.Attribute("name"));
                if ((string)col.Attribute("required") == "true") cell.CellStyle = required;
            }
            book.Write(fs);
            fs.Close();
        }

        /// <summary>Whether the function group has a diagram page.</summary>
        public static bool HasSysreadStr(string fatherName)
        {
            return File.Exists(Path.Combine(UtilityStore.DataDir, "face", "model", fatherName + ".htm"));
        }
    }
}
