/*
 * Three data tasks driven by XML configuration and reflection. The model type is resolved from an
 * assembly name and a type name, and records move through a session from DBFactory.CreateAction
 * that is closed after use. ItemViewDAL lays out a grid: a header row of the configured columns,
 * then one row per loaded record, and it also indexes those records by key text. TmpDAL reads the
 * first sheet of an .xls file into new records and saves them all in one call. AttributeValidate
 * runs one attribute check on an HTML element and writes any failure into a shared ValidateModel.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Cost.Enum;
using Cost.IDAL;
using Cost.Model;
using Cost.Utility;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SourceGrid.Cells.Controllers;

namespace Cost.DAL
{
    /// <summary>
    /// Fills a grid from the item view config: a header row of the configured columns, then a row per record.
    /// </summary>
    public class ItemViewDAL : IItemView
    {
        /// <summary>
        /// Returns a SortedList from column index (0 to n-1) to ViewCol, and fills objlist with
        /// each record under the text of its key property.
        /// </summary>
        public SortedList BingSourceGrid(XElement coloumcollection, MenuItemcfg micfg, SourceGrid.Grid grid, ControllerBase controller, SortedList objlist)
        {
            // Integer keys keep the SortedList in the configured column order.
            SortedList viewHash = new SortedList();
            XElement[] cols = coloumcollection.Elements("coloum").ToArray();
            // The column count is set before the loop, so grid.Columns[i] exists when gdcolumn is
            // taken.
            grid.ColumnsCount = cols.Length;
            for (int i = 0; i < cols.Length; i++)
            {
                viewHash[i] = new ViewCol { name = (string)cols[i].Attribute("name"), colum = (string)cols[i].Attribute("colum"), distype = (string)cols[i].Attribute("distype"), gdcolumn = grid.Columns[i] };
                grid[0, i] = new SourceGrid.Cells.ColumnHeader(((ViewCol)viewHash[i]).name);
            }
            Type type = Assembly.Load(micfg.modelassembly).GetType(micfg.assembly);
            IActionTemplate iact = Cost.Factory.DBFactory.CreateAction();
            // The session is closed right after loading; every later step works only on the
            // returned list.
            IList records = iact.LoadAll(type);
            iact.closeSession();
            foreach (object record in records)
            {
                // The new row goes at the current row count, below the header and any rows already
                // added.
                int r = grid.RowsCount;
                grid.Rows.Insert(r);
                // The SortedList indexer replaces an existing entry, so two records whose keys
                // give the same text leave only the later one in objlist.
                objlist[SqliteDb.ToText(SqliteDb.KeyOf(type).GetValue(record, null))] = record;
                for (int i = 0; i < cols.Length; i++)
                {
                    PropertyInfo p = type.GetProperty(((ViewCol)viewHash[i]).colum);
                    // A "check" column holds the row's tick, unticked at first.
                    object value = p != null ? p.GetValue(record, null) : ((ViewCol)viewHash[i]).distype == "check" ? (object)false : null;
                    // If ToText gives null, the cell is empty. Strings, DateTimes and other class
                    // instances are shown as their text. Value types such as double, int or the
                    // false of a check column keep their own value.
                    grid[r, i] = new SourceGrid.Cells.Cell(SqliteDb.ToText(value) == null ? null : (SqliteDb.ToText(value) == value as string || value is DateTime || value.GetType().IsClass ? SqliteDb.ToText(value) : value));
                    // Only data cells get the controller; the header cells set above have none.
                    grid[r, i].AddController(controller);
                }
            }
            return viewHash;
        }
    }

    /// <summary>
    /// Imports a filled .xls template: each row below the header becomes a saved record of the configured type.
    /// </summary>
    public class TmpDAL : ITmp
    {
        /// <summary>
        /// Sheet column i fills the property named by the i-th "col" element. Every row is built
        /// before anything is saved, so a missing required value throws and nothing is stored.
        /// </summary>
        public void SaveDataFromTmp(string xlsFilePath, string viewfrm)
        {
            XElement view = UtilityHtmlOrXmlFace.ImportCfg(viewfrm);
            Type type = Assembly.Load((string)view.Attribute("modelassembly")).GetType((string)view.Attribute("assembly"));
            XElement[] cols = view.Elements("col").ToArray();
            IList records = new ArrayList();
            using (FileStream fs = File.OpenRead(xlsFilePath))
            {
                ISheet sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                // Row 0 is the header. LastRowNum is the zero-based index of the last row, so it
                // is included.
                for (int r = 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    // Rows with no cells at all read as null and produce no record.
                    if (row == null) continue;
                    object record = Activator.CreateInstance(type);
                    for (int i = 0; i < cols.Length; i++)
                    {
                        ICell cell = row.GetCell(i);
                        string text = cell == null ? "" : cell.ToString();
                        if (text.Length == 0 && (string)cols[i].Attribute("required") == "true")
                            throw new InvalidDataException("Row " + (r + 1) + ": " + (string)cols[i].Attribute("name") + " is required");
                        PropertyInfo p = type.GetProperty((string)cols[i].Attribute("colum"));
                        p.SetValue(record, SqliteDb.FromText(text, p.PropertyType), null);
                    }
                    records.Add(record);
                }
            }
            IActionTemplate iact = Cost.Factory.DBFactory.CreateAction();
            iact.Save(records);
            iact.closeSession();
        }
    }

    /// <summary>
    /// One kind of check on a page element, read from its attributes: required="true", regex="…",
    /// maxlength="n", datatype="int" or "double". A failed check sets vm.valflag false and the
    /// message from the element's "errmsg" attribute, or a default one naming the element's "title".
    /// </summary>
    public class AttributeValidate : IValidate
    {
        /// <summary>
        /// Each instance checks just this one kind.
        /// </summary>
        private readonly ValidateEnum _kind;

        public AttributeValidate(ValidateEnum kind)
        {
            _kind = kind;
        }

        /// <summary>
        /// vm is written only on failure and never set back to valid, so a failure from an earlier
        /// validator stays in place.
        /// </summary>
        public void Validate(HtmlDocument hdoc, HtmlElement ele, ValidateModel vm)
        {
            string value = ele.GetAttribute("value") ?? "";
            string title = ele.GetAttribute("title");
            if (string.IsNullOrEmpty(title)) title = ele.Id;
            string fault = null;
            double d;
            switch (_kind)
            {
                case ValidateEnum.VALRQUIRED:
                    // The value is trimmed, so a value of spaces alone counts as empty.
                    if (ele.GetAttribute("required") == "true" && value.Trim().Length == 0) fault = title + "不能为空";
                    break;
                case ValidateEnum.VALREGEX:
                    string regex = ele.GetAttribute("regex");
                    if (!string.IsNullOrEmpty(regex) && value.Length > 0 && !Regex.IsMatch(value, regex)) fault = title + "格式不正确";
                    break;
                case ValidateEnum.VALSTRINGLENGTH:
                    int max;
                    // If maxlength is missing, not a number or not above 0, there is no check.
                    // With maxlength="5", "abcdef" (6 characters) fails.
                    if (int.TryParse(ele.GetAttribute("maxlength"), out max) && max > 0 && value.Length > max) fault = title + "长度不能超过" + max;
                    break;
                case ValidateEnum.VALINT:
                    int n;
                    // Like the regex and double checks, this skips empty values and leaves
                    // emptiness to the required check.
                    if (ele.GetAttribute("datatype") == "int" && value.Length > 0 && !int.TryParse(value, out n)) fault = title + "必须是整数";
                    break;
                case ValidateEnum.VALDOUBLE:
                    if (ele.GetAttribute("datatype") == "double" && value.Length > 0 && !double.TryParse(value, out d)) fault = title + "必须是数字";
                    break;
                case ValidateEnum.VALCUSTOMERID:
                    // An id that points at a foreign record must be picked, not typed.
                    if (ele.GetAttribute("fkform") == "true" && value.Length > 0 && !double.TryParse(value, out d)) fault = title + "请从列表中选择";
                    break;
            }
            if (fault != null)
            {
                vm.valflag = false;
                string errmsg = ele.GetAttribute("errmsg");
                // A non-empty errmsg attribute replaces the built-in message. Each failure
                // overwrites vm.errmsg, so the last failing check's message is the one kept.
                vm.errmsg = string.IsNullOrEmpty(errmsg) ? fault : errmsg;
            }
        }
    }
}
