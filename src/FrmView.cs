/*
 * Shows the records configured for one menu entry in a SourceGrid, with a title row, a header row,
 * data rows from index 2 and an optional totals row at the bottom. It also handles filtering,
 * export, printing, import and deletion. The constructor reads the item's XML config. On the first
 * VisibleChanged, Bind asks the business view factory to build the columns, which yields _viewHash
 * (grid position to ViewCol) and fills objlist (id text to record). Filtering, deletion and
 * rebinding all recompute the totals. Several methods find the totals row by the text "合计" in
 * column 0 of the last row. Status messages go to the CostPanel that is the parent's last control.
 */
#region
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Cost.BLL.Properties;
using Cost.Enum;
using Cost.Factory;
using Cost.Model;
using Cost.IDAL;
using Cost.Utility;
using DevAge.Windows.Forms;
using DevComponents.DotNetBar;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Exporter;
using Image = SourceGrid.Exporter.Image;
using System.Collections.Generic;
using System.Xml.Linq;
#endregion

namespace Cost.BLL {
    public partial class FrmView : Form {
        #region 变量
        /// <summary>
        /// Menu configuration: assembly selects the XML config and column settings, itemtext titles
        /// the grid and the delete messages, and viewfrm decides whether import is offered.
        /// </summary>
        private MenuItemcfg _micfg;
        //所有的html内容页面
        private CostWebBrowser _webb;
        /// <summary>
        /// 列隐藏配置视图hashlist
        /// </summary>
        private SortedList _viewHash;
        /// <summary>
        /// Records keyed by primary-key text; shared with the double-click handler and the grid
        /// binder; delete looks records up here and Clear removes their keys.
        /// </summary>
        private SortedList objlist = new SortedList();
        /// <summary>
        /// Handles cell double-clicks and is also called on Enter; it gets the id column position
        /// once Bind has found it.
        /// </summary>
        private CellDbClickEvent _cdbc;
        /// <summary>
        /// Grid column index of the "主键" column; stays -1 until Bind runs.
        /// </summary>
        private int _idposition = -1;
        /// <summary>
        /// The "colum" attribute of the "主键" column element, passed to dao.Delete as the key field
        /// name.
        /// </summary>
        private string _idname = "";
        /// <summary>
        /// XML config element for this menu item; holds coloumcollection, totlerow and fkrelation.
        /// </summary>
        private XElement _xeleitem;
        //对象状态处理(如价格，日期的各种格式)
        private ItemViewStat ivs = new ItemViewStat();
        /// <summary>
        /// Ensures Bind runs only on the first visibility change, not every time the form is shown
        /// or hidden.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Row object selected before a sort, so the same row can be reselected at its new index.
        /// </summary>
        private SourceGrid.Grid.GridRow _sortbeforerow;
        /// <summary>
        /// Sorted, visible column positions used for the most recent totals row.
        /// </summary>
        private int[] _colposition;
        /// <summary>
        /// Search condition list handed to the search dialog; created lazily and kept so later
        /// openings see earlier conditions.
        /// </summary>
        private IList cdslist;
        #endregion

        #region 构造
        public FrmView() {
            InitializeComponent();
            Init();
        }
        /// <summary>
        /// 主体数据化页面
        /// </summary>
        public FrmView(MenuItemcfg micfg) {
            // Must be assigned before Init, which reads _micfg.assembly and _micfg.viewfrm.
            _micfg = micfg;
            InitializeComponent();
            // MaxSpan is set through the Grid type, so this value is shared by every
            // SourceGrid.Grid rather than only gridx.
            SourceGrid.Grid.MaxSpan = 40;
            Init();
        }

        /// <summary>
        /// 主体数据化页面
        /// </summary>
        /// <param name="micfg">菜单配置</param>
        /// <param name="webb">信息显示窗口</param>
        public FrmView(MenuItemcfg micfg, CostWebBrowser webb) {
            _webb = webb;
            _micfg = micfg;
            InitializeComponent();
            SourceGrid.Grid.MaxSpan = 40;
            Init();
        }
        #endregion

        #region 方法
        private void FrmView_Load(object sender, EventArgs e) {

        }
        /// <summary>
        /// Loads the item's config and key name, creates the double-click handler over objlist, and
        /// hooks sorting so selection survives a sort.
        /// </summary>
        private void Init() {
            // The parameterless constructor gives no menu item, so there is nothing to bind.
            if (_micfg == null) return;
            _xeleitem = UtilityItemView.ItemViewCfg.Element(_micfg.assembly);
            getidName(_xeleitem);
            _cdbc = new CellDbClickEvent(_micfg, this, this.objlist);
            gridx.SortingRangeRows += new SourceGrid.SortRangeRowsEventHandler(gridx_SortingRangeRows);
            gridx.SortedRangeRows += new SourceGrid.SortRangeRowsEventHandler(gridx_SortedRangeRows);
            // Import is offered only when the menu entry names a view form.
            if (!String.IsNullOrEmpty(_micfg.viewfrm)) {
                btnImport.Visible = true;
            } else {
                btnImport.Visible = false;
            }

        }
        /// <summary>
        /// 当控件在容器切换显示状态时发生
        /// </summary>
        private void FrmView_VisibleChanged(object sender, EventArgs e) {

            // Binding waits until the form is first shown; later show/hide cycles keep the
            // existing grid.
            if (!this._isLoaded && _micfg != null) {
                Bind();
                _isLoaded = true;
            }
        }
        /// <summary>
        /// 排序后的事件：固定表格他的所在行为选择行
        /// </summary>
        void gridx_SortedRangeRows(object sender, SourceGrid.SortRangeRowsEventArgs e) {
            // After sorting, the saved row object has moved; selection is moved from its old index
            // to the new one.
            int[] indexarry = gridx.Selection.GetSelectionRegion().GetRowsIndex();
            if (_sortbeforerow != null && indexarry.Length > 0) {
                // IndexOf finds the same GridRow object at its post-sort position, e.g. a row at
                // index 5 that sorted to index 2 returns 2.
                int newrowindex = this.gridx.Rows.IndexOf(_sortbeforerow);
                //之前需要先取消选中行，否在在找到排序后的当前行会设置不成功
                gridx.Selection.SelectRow(indexarry[0], false);
                gridx.Selection.SelectRow(newrowindex, true);
            }

        }
        /// <summary>
        ///排序中的事件：设置排序对象的升序状态
        /// </summary>
        void gridx_SortingRangeRows(object sender, SourceGrid.SortRangeRowsEventArgs e) {
            // The comparer must implement IGridCompare or this cast throws; it is told the
            // direction before rows are compared.
            IGridCompare sortobj = (IGridCompare)e.CellComparer;
            sortobj.Asc = e.Ascending;
            int[] indexarry = gridx.Selection.GetSelectionRegion().GetRowsIndex();
            if (indexarry.Length > 0) {
                _sortbeforerow = gridx.Rows[indexarry[0]];
            }
        }
        /// <summary>
        /// 数据绑定
        /// </summary>
        private void Bind() {
            //构造表格列
            gridx.RowsCount = 1;
            // Two fixed rows: the title row inserted below and the header row, so data starts at
            // row 2.
            gridx.FixedRows = 2;
            gridx.FixedColumns = 2;
            var dview = BsnsFactory.CreateItemView();
            // Builds columns and rows from coloumcollection and returns the column map used by
            // every position lookup in this form.
            _viewHash = dview.BingSourceGrid(_xeleitem.Element("coloumcollection"), _micfg, this.gridx, _cdbc, this.objlist);
            //寻找主键的位置位，绑定事件参考
            _idposition = UtilityItemView.getColPostion("主键", _viewHash);
            _cdbc.idposition = _idposition;
            //构造表头信息
            InitGridStyle();
            // Inserting at 0 pushes the header to row 1 and data to rows 2 and up; delete reads
            // column names from row 1 for that reason.
            gridx.Rows.Insert(0);
            gridx[0, 0] = new Cell(_micfg.itemtext);
            // The title cell spans every column so it reads as one heading.
            gridx[0, 0].ColumnSpan = gridx.ColumnsCount;
            SourceGrid.Cells.Views.Cell cell = new SourceGrid.Cells.Views.Cell();
            cell.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            gridx[0, 0].View = cell;
            // Totals are built only after the title row exists, because the totals logic counts
            // data from row 2.
            addTotleRow();
            String smpsearchcolname = UtilityItemView.getSmpSearchColname(_micfg.assembly);
            // Without a configured quick-search column the quick-search panel is hidden.
            if (String.IsNullOrEmpty(smpsearchcolname)) {
                this.pnlsmpsearch.Visible = false;
            } else {
                pnlsmpsearch.Visible = true;
                lblsmpsearch.Text = smpsearchcolname;
            }
            // Rebuilds the quick-search column choices from the columns now visible.
            BurnColumnChecked();
            gridx.AutoStretchColumnsToFitWidth = UtilityItemView.getStretchState(_micfg.assembly);
            gridx.AutoSizeCells();
            // Setting Checked raises CheckStateChanged, which reapplies the stretch setting and
            // resizes the cells again.
            this.checkstretch.Checked = gridx.AutoStretchColumnsToFitWidth;
        }
        /// <summary>
        /// 合计行方法
        /// </summary>

        private void addTotleRowEvent(object sender, EventArgs e) {
            // Used as a callback by the search dialog and after quick filtering to refresh totals
            // over the rows still visible.
            addTotleRow();
            gridx.AutoSizeCells();
        }

        private void addTotleRow() {
            // With no data rows (only the fixed title and header) no totals row is built.
            if (gridx.RowsCount <= gridx.FixedRows) {
                return;
            }
            // Totals need a totlerow element whose col children name the columns to sum.
            XElement totleele = this._xeleitem.Element("totlerow");
            if (totleele != null) {
                String trname = totleele.Attribute("name").Value;
                // Each configured column name is mapped to its grid position through _viewHash.
                IEnumerable<int> colposition = totleele.Elements("col").Select(xele => UtilityItemView.getColPostion(xele.Attribute("name").Value, _viewHash));
                List<int> colpositionlist = colposition.ToList<int>();
                for (int i = 0; i < colpositionlist.Count; i++) {
                    int cp = colpositionlist[i];
                    if (!this.gridx.Columns.IsColumnVisible(cp)) {
                        // Hidden columns are dropped; i is stepped back so the element that
                        // shifted into slot i is still checked.
                        colpositionlist.Remove(cp);
                        i--;
                    }
                }
                // When no visible column is left to total, an existing totals row is left
                // unchanged.
                if (colpositionlist.Count <= 0) {
                    return;
                }
                // Positions must ascend because each total cell's span is the gap to the next
                // position.
                colpositionlist.Sort();
                int[] totlecolpostion = colpositionlist.ToArray();
                decimal[] tots = TotleCol(totlecolpostion);
                CreateTotleRow(totlecolpostion, tots);
                _colposition = totlecolpostion;
            }
        }
        /// <summary>
        /// 通过合计算法获取的值,构造合计行
        /// </summary>
        /// <param name="colposition">合计列</param>
        /// <param name="tots">对应的合计值</param>
        private void CreateTotleRow(int[] colposition, decimal[] tots) {
            // Reuses an existing totals row when the last row already carries the "合计" marker,
            // updating its values in place.
            int rows = gridx.RowsCount;
            //已插入过合计行
            if (gridx[rows - 1, 0].Value.ToString() == "合计") {
                // The quick filter also hides or shows the totals row, so it is made visible again
                // here.
                gridx.Rows[rows - 1].Visible = true;
                --rows;
                int count = tots.Count();
                for (int i = 0; i < count; i++) {
                    gridx[rows, colposition[i]].Value = getTotVal(colposition[i], tots[i]);
                }
                return;
            }
            // Appends a new last row; each total cell spans up to the next total column and the
            // last one spans to the grid end. For positions [3,5,8] in 10 columns the spans are 2,
            // 3 and 2, and the "合计" label spans columns 0 to 2.
            gridx.Rows.Insert(rows);
            int countc = tots.Count();
            for (int i = 0; i < countc; i++) {
                gridx[rows, colposition[i]] = new SourceGrid.Cells.Cell(getTotVal(colposition[i], tots[i]));
                if (i != countc - 1) {
                    gridx[rows, colposition[i]].ColumnSpan = colposition[i + 1] - colposition[i];
                }
                if (i == countc - 1) {
                    gridx[rows, colposition[i]].ColumnSpan = gridx.ColumnsCount - colposition[i];
                }
            }
            gridx[rows, 0] = new Cell("合计");
            gridx[rows, 0].ColumnSpan = colposition[0];
        }
        /// <summary>
        /// 返回合计行的对应的格式字符串
        /// </summary>
        /// <param name="key">列位置</param>
        /// <param name="val">值</param>
        /// <returns></returns>
        private string getTotVal(int key, decimal val) {
            // Rounds to at most two decimals and drops trailing zeros, e.g. 10.00 gives "10" and
            // 1234.5 gives "1234.5".
            string strval = val.ToString("0.##");
            if (UtilityItemView.getDisType(key, _viewHash) == "money") {
                // Money columns are parsed back from the rounded text and reformatted with the
                // view's money format.
                Decimal d = Decimal.Parse(strval);
                strval = ivs.GetMoneyFormat(d);
            }
            return strval;
        }
        /// <summary>
        /// 合计算法
        /// </summary>
        /// <param name="colposition">合计列索引组</param>
        /// <returns>对应的合计列数组</returns>
        private decimal[] TotleCol(int[] colposition) {
            // The totals row itself is excluded so it is never added into its own sum.
            int rows = this.gridx.Rows.Count;
            if (gridx[rows - 1, 0].Value.ToString() == "合计") {
                --rows;
            }
            int count = colposition.Count();
            decimal[] tots = new decimal[count];
            for (int i = 0; i < count; i++) {
                // Only visible data rows from row 2 count, so totals follow the current filter.
                // Values "10", empty and "2.5" sum to 12.5.
                for (int j = 2; j < rows; j++) {
                    if (gridx.Rows.IsRowVisible(j)) {
                        Object o = gridx[j, colposition[i]].Value;
                        // Null or empty cells count as zero; any other non-numeric text makes
                        // decimal.Parse throw.
                        if (o == null || o.ToString() == "") {
                            o = 0;
                        }
                        tots[i] += decimal.Parse(o.ToString());
                    }

                }
            }
            return tots;
        }
        /// <summary>
        /// 清空当前显示的选择项
        /// </summary>
        private void Clear(ArrayList alreaddel) {
            // Rows are removed from the highest index down so earlier removals don't shift later
            // ones. For rows [3,7], 7 goes first and 3 stays valid.
            alreaddel.Sort(CompareFactory.ListIntDESC());
            foreach (int i in alreaddel) {
                // The id is read before the row is removed, so its objlist entry can be dropped
                // too.
                object obj = gridx[i, _idposition].Value;
                objlist.Remove(obj.ToString());
                gridx.Rows.Remove(i);
            }
            // Totals are recomputed over the remaining rows, then the layout is refreshed.
            addTotleRow();
            gridx.AutoSizeCells();
            gridx.Update();
        }
        /// <summary>
        /// 设置grid表格的样式
        /// </summary>
        private void InitGridStyle() {
            DevAge.Drawing.RectangleBorder border = gridx.Selection.Border;
            // A zero-width border hides the selection rectangle; multi-selection is turned off so
            // one row is active.
            border.SetWidth(0);
            gridx.Selection.Border = border;//设置选择单元格的边框
            gridx.Selection.EnableMultiSelection = false;
        }
        /// <summary>
        /// 得到主键名称
        /// </summary>
        /// <param name="xeleitem"></param>
        private void getidName(XElement xeleitem) {
            // Requires exactly one usable "主键" column element; First throws when none exists.
            IEnumerable<string> idname = from ele in xeleitem.Element("coloumcollection").Elements("coloum")
                                         where (ele.Attribute("name").Value == "主键")
                                         select ele.Attribute("colum").Value;
            _idname = idname.First();
        }
        /// <summary>
        /// 得到有关联的实体取值字段和显示名称,如果没有则返回Null
        /// </summary>
        /// <returns></returns>
        private FkRelation[] getFkRelationTrue() {
            // Returns null when there is no fkrelation element. If the element exists but no fk
            // has relationtype "true", it returns an empty array, and delete then loads each
            // record but blocks none.
            XElement fkrelation = this._xeleitem.Element("fkrelation");
            if (fkrelation != null) {
                IEnumerable<FkRelation> fks = from ele in
                                                  fkrelation.Elements("fk")
                                              where (ele.Attribute("relationtype").Value == "true")
                                              select new FkRelation() {
                                                  Value = ele.Attribute("value").Value,
                                                  Text = ele.Attribute("text").Value,
                                                  UseColoum = ele.Attribute("usecoloum") == null ? "" : ele.Attribute("usecoloum").Value
                                              };
                return fks.ToArray();
            }
            return null;
        }
        #endregion

        #region 事件
        /// <summary>
        /// 信息导出成html
        /// </summary>
        private void btnToHtml_Click(object sender, EventArgs e) {
            try {
                ShellFolderBrowser shellFolderBrowser = new ShellFolderBrowser();
                shellFolderBrowser.BrowseFlags = BrowseFlags.BIF_RETURNONLYFSDIRS | BrowseFlags.BIF_VALIDATE | BrowseFlags.BIF_NEWDIALOGSTYLE;
                if (shellFolderBrowser.ShowDialog()) {
                    String path = shellFolderBrowser.FolderPath;
                    // File names start with the title cell text, followed by
                    // UtilityFileOpt.burndatename().
                    String title = gridx[0, 0].Value.ToString();
                    path = Path.Combine(path, title + UtilityFileOpt.burndatename() + ".htm");
                    // The stream is created before the exporter, which writes the grid's HTML into
                    // it.
                    using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write)) {
                        HTML html = new HTML((ExportHTMLMode)63, Path.GetTempPath(),
                                             String.Empty, stream);

                        html.Export(new SourceGrid.GridVirtual[] { gridx });
                        stream.Close();
                    }
                }
                // The panel message is reset whether or not a folder was chosen.
                OrigingPnl();
            } catch (Exception ex) {
                ErrorDialog.Show(this, ex, "HTML Export Error");
            }
        }
        /// <summary>
        /// 信息导出成csv
        /// </summary>
        private void btnToCVS_Click(object sender, EventArgs e) {
            try {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog() == DialogResult.OK) {
                    String path = fbd.SelectedPath;
                    String title = gridx[0, 0].Value.ToString();
                    path = Path.Combine(path, title + UtilityFileOpt.burndatename() + ".csv");
                    // Encoding.Default writes the CSV in the system's ANSI code page, not UTF-8.
                    using (StreamWriter stream = new StreamWriter(path, false, Encoding.Default)) {
                        CSV csv = new CSV();
                        csv.Export(stream, new SourceGrid.GridVirtual[] { gridx });
                        stream.Close();
                    }
                }
                OrigingPnl();
            } catch (Exception ex) {
                DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "CSV Export Error");
            }
        }
        /// <summary>
        /// 信息导出成图片
        /// </summary>
        private void btnToImage_Click(object sender, EventArgs e) {
            try {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog() == DialogResult.OK) {
                    String path = fbd.SelectedPath;
                    String title = gridx[0, 0].Value.ToString();
                    path = Path.Combine(path, title + UtilityFileOpt.burndatename() + ".bmp");
                    Image image = new Image();
                    // Renders the grid's complete range into a bitmap, which is disposed once
                    // saved.
                    using (Bitmap bitmap = image.Export(new SourceGrid.GridVirtual[] { gridx }, new SourceGrid.Range[] { gridx.CompleteRange })) {
                        bitmap.Save(path);
                    }
                }
                OrigingPnl();
            } catch (Exception ex) {
                DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "BITMAP Export Error");
            }
        }
        /// <summary>
        /// 添加信息
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            // Opens the item's web content control and info panel so a new record can be entered.
            CostWebBrowser cwc = (CostWebBrowser)ContentCtr.getWebContentCtl(_micfg, true);
            Panel ip = (Panel)ContentCtr.getInfoPanel(_micfg);
            UtilityContent.ShowBrowser(cwc, ip, this);
        }
        /// <summary>
        /// 删除信息
        /// </summary>
        private void btndelete_Click(object sender, EventArgs e) {
            // Nothing happens unless the user confirms with OK.
            if (MessageBox.Show("确定要删除数据?", "确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) {
                return;
            }
            IActionTemplate dao = DBFactory.CreateAction();
            int rows = gridx.Rows.Count;
            int cols = gridx.Columns.Count;
            // alreaddel holds grid rows to remove, aladddel holds messages for blocked records,
            // and alidaddel holds ids to delete.
            ArrayList alreaddel = new ArrayList();

            ArrayList aladddel = new ArrayList();
            ArrayList alidaddel = new ArrayList();

            // The first checked record; it is passed to dao.Delete with the key name and all id
            // texts.
            Object obj = null;
            bool isdel = false;
            // Column 0 holds each row's check state as text; the totals row is skipped. Rows
            // hidden by a filter are examined too.
            for (int i = gridx.FixedRows; i < rows; i++) {
                String ischeck = gridx[i, 0].Value.ToString();
                if (ischeck == "合计") {
                    continue;
                }
                if (bool.Parse(ischeck)) {
                    isdel = true;
                    FkRelation[] fkr = getFkRelationTrue();
                    Object objldel = gridx[i, _idposition].Value;
                    //表明无外键关系
                    if (fkr == null) {
                        if (obj == null) {
                            obj = this.objlist[objldel.ToString()];
                        }
                        alidaddel.Add(objldel.ToString());
                        alreaddel.Add(i);
                        continue;
                    }
                    var record = objlist[objldel.ToString()];
                    if (obj == null) {
                        obj = record;
                    }
                    // The record is loaded through the data layer by its type and id so its
                    // related collections can be inspected.
                    object loaded = dao.Load(record.GetType(), objldel);
                    //是否删除的字符串描述
                    String isdelstr = "{0}中使用了{1} {2}:{3}的信息,不能删除!";
                    bool isdelflag = true;
                    for (int j = 0; j < fkr.Length; j++) {
                        var fk = fkr[j];
                        // Reads the related collection through reflection; the property must be
                        // public, instance and declared on the loaded type itself.
                        object fkdel =
                             loaded.GetType().GetProperty(fk.Value, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance).GetValue(
                                 loaded, null);
                        if (fkdel != null) {
                            IList il = (IList)fkdel;
                            // A non-empty related collection blocks deletion of this record; the
                            // first blocking relation ends the check.
                            if (il.Count > 0) {
                                //fk.text 的字符串指定格式的第三个参数的列的位置和第四个参数对应的列的位置
                                int colposition = UtilityItemView.getColPostion(fk.UseColoum, _viewHash);
                                // Row 1 is the header row, so this cell gives the column's display
                                // name for the message.
                                String bname = gridx[1, colposition].Value.ToString();
                                String bvalue = String.Empty;
                                if (gridx[i, colposition].Value != null) {
                                    bvalue = gridx[i, colposition].Value.ToString();
                                } else {
                                    bvalue = null;
                                }
                                // For fk.Text "A", item text "B", header "名称" and value "x", the
                                // message becomes "A中使用了B 名称:x的信息,不能删除!".
                                isdelstr = String.Format(isdelstr, fk.Text, _micfg.itemtext, bname, bvalue);
                                aladddel.Add(isdelstr);
                                isdelflag = false;
                                break;
                            }
                        }
                    }
                    if (isdelflag) {
                        alidaddel.Add(objldel.ToString());
                        alreaddel.Add(i);
                    }
                }
            }

            var pnl = findPanel();
            try {
                // With no checked rows the user is prompted and nothing is deleted.
                if (!isdel) {
                    pnl.SetMsg(true, "请选则删除项");
                    return;
                }
                // All unblocked ids go in one call, which is made even when every checked row was
                // blocked and the list is empty.
                dao.Delete(obj, this._idname, alidaddel);
                pnl.SetMsg(true, "删除成功!");
                ShowMsg(aladddel);
                dao.closeSession();
                // Grid rows are removed only after the delete call succeeds; on an exception the
                // grid stays unchanged.
                Clear(alreaddel);
            } catch (Exception ex) {
                dao.closeSession();
                pnl.SetMsg(false, "删除失败!");
            }
        }
        /// <summary>
        /// 刷新
        /// </summary>
        private void update_Click(object sender, EventArgs e) {
            // Rows, columns and objlist are all cleared because Bind rebuilds every one of them.
            gridx.Rows.Clear();
            gridx.Columns.Clear();
            objlist.Clear();
            this.Bind();
            OrigingPnl();
        }
        /// <summary>
        /// 打印
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e) {
            // Fewer than three rows means only the title and header exist.
            if (gridx.RowsCount < 3) {
                findPanel().SetMsg(false, "没有打印数据");
                return;
            }
            int[] totlecol = Gettotlecol();
            // The same list object goes first to the print settings dialog and then to GridPrint.
            IList colposition = new ArrayList();
            PrintSetting ps = new PrintSetting(this.gridx, colposition);
            if (ps.ShowDialog() == DialogResult.OK) {
                GridPrint gp = new GridPrint(colposition, totlecol);
                gp.Print_Grid(this.gridx, findPanel(), this);
            } else {
                OrigingPnl();
            }

        }

        /// <summary>
        /// 得到合计行列的位置
        /// </summary>
        private int[] Gettotlecol() {
            int rows = this.gridx.RowsCount;
            IList<int> collist = new List<int>();//保存列
            // Walks the totals row cell by cell using spans. With a label span of 3 and total
            // cells at 3 (span 2), 5 (span 3) and 8, the result is [0,3,5,8].
            if (gridx[rows - 1, 0].Value.ToString() == "合计") {
                collist.Add(0);
                int span = gridx[rows - 1, 0].ColumnSpan;
                int colscount = gridx.ColumnsCount;
                // Column 0 is always included when a totals row exists; otherwise the result is
                // empty.
                for (int i = span; i < colscount; i++) {
                    if (gridx[rows - 1, i].Value != null) {
                        collist.Add(i);
                        span = gridx[rows - 1, i].ColumnSpan;
                        // Jumps past the rest of the current cell's span; the loop increment moves
                        // on to the next cell.
                        i += span - 1;
                    }
                }
            }
            return collist.ToArray();
        }
        /// <summary>
        /// 办理删除时候的提示信息处理
        /// </summary>
        private void ShowMsg(IList msglist) {
            // Blocked-delete messages are shown only when there is at least one.
            if (msglist.Count > 0) {
                var pnl = findPanel();
                pnl.SetMsg(false, msglist);
            }
        }
        /// <summary>
        /// 得到自己的父容器
        /// </summary>
        private Cost.Model.CostPanel findPanel() {
            Control pcontainer = this.Parent;
            // The status panel must be the parent container's last control; the cast throws
            // otherwise.
            Control result = pcontainer.Controls[pcontainer.Controls.Count - 1];
            return (CostPanel)result;
        }
        #endregion

        private void FrmView_KeyUp(object sender, KeyEventArgs e) {
            // Enter acts like a double-click on the active cell. KeyPreview lets the form see the
            // key first.
            if (e.KeyValue == (int)Keys.Enter) {
                var ap = gridx.Selection.ActivePosition;
                // Nothing happens when no cell is active or the active cell is the title cell.
                if ((ap.Column == -1 && ap.Row == -1) || (ap.Column == 0 && ap.Row == 0)) {
                    return;
                }
                var cc = new SourceGrid.CellContext(gridx, ap);
                _cdbc.OnDoubleClick(cc, null);
            }
        }

        private void linklabsearch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Created once and reused, so conditions persist between openings of the search
            // dialog.
            if (this.cdslist == null) {
                cdslist = new ArrayList();
            }
            // The dialog gets the grid, the column map, a totals-refresh callback and both status
            // labels to update.
            FrmSingleSearchView fssv = new FrmSingleSearchView(this._viewHash, gridx, addTotleRowEvent, cdslist, this.searchtextlab, this.orginlab);
            if (fssv.ShowDialog() == DialogResult.OK) {
                // With no conditions left after OK, the label returns to "全部".
                if (this.cdslist.Count <= 0) {
                    this.searchtextlab.Text = "全部";
                }
            }
            OrigingPnl();
            // The column choices are rebuilt so they list only the columns visible now.
            BurnColumnChecked();
        }

        private void OrigingPnl() {
            CostPanel cp = findPanel();
            // Resets the status panel to its default message.
            cp.SetMsg(true, "信息版");
        }

        private void checkstretch_CheckedChanged(object sender, EventArgs e) {
            // Cells are resized so the new stretch mode applies immediately.
            gridx.AutoStretchColumnsToFitWidth = this.checkstretch.Checked;
            gridx.AutoSizeCells();
        }

        private void btnImport_Click(object sender, EventArgs e) {
            ImportData imd = new ImportData(this._micfg);
            if (imd.ShowDialog() == DialogResult.OK) {
                // After a confirmed import the whole grid is rebuilt through the refresh handler.
                update_Click(sender, e);
            }
        }
        /// <summary>
        /// 执行单一查询数据的方法
        /// </summary>
        private void btnsmpsearch_Click(object sender, EventArgs e) {
            // The label holds the display name of the column being filtered.
            String showname = this.lblsmpsearch.Text;
            String filtetxt = this.txtsmpsearch.Text;
            int rowscount = this.gridx.RowsCount;
            if (String.IsNullOrEmpty(filtetxt)) {
                // An empty filter shows every row from 2 on, including a hidden totals row.
                for (int i = 2; i < rowscount; i++) {
                    if (!this.gridx.Rows.IsRowVisible(i)) {
                        this.gridx.Rows[i].Visible = true;
                    }
                }
            } else {
                int colposition = UtilityItemView.getColPostion(showname, this._viewHash);
                ViewCol vc = (ViewCol)this._viewHash[colposition];
                // The _viewHash key and the grid index can differ, so the column object's current
                // index is looked up.
                int col = gridx.Columns.IndexOf(vc.gdcolumn);
                for (int i = 2; i < rowscount; i++) {
                    Object ccv = gridx[i, col].Value;
                    String val = ccv == null ? "" : ccv.ToString();
                    // A row stays visible when the filter text is a case-sensitive substring of
                    // the cell text; empty cells never match.
                    if (val.IndexOf(filtetxt) != -1) {
                        this.gridx.Rows[i].Visible = true;
                    } else {
                        this.gridx.Rows[i].Visible = false;
                    }
                }
            }
            // Totals are rebuilt over the rows left visible.
            addTotleRowEvent(null, null);
        }

        private void smpscheck_CheckedChanged(object sender, CheckBoxChangeEventArgs e) {
            lblsmpsearch.Text = e.NewChecked.Text;
            // The chosen column is written back to the item's config so it is kept.
            UtilityItemView.ChangeItvCfg(_micfg.assembly, lblsmpsearch.Text);
        }

        private void BurnColumnChecked() {
            btnsmpsearch.SubItems.Clear();
            // One radio item per visible column; the column currently in the label starts checked.
            foreach (int key in _viewHash.Keys) {
                ViewCol viewcol = (ViewCol)_viewHash[key];
                if (!viewcol.gdcolumn.Visible) {
                    continue;
                }
                var smpscitem = new CheckBoxItem();
                smpscitem.CheckBoxStyle = eCheckBoxStyle.RadioButton;
                smpscitem.CheckedChanged += smpscheck_CheckedChanged;
                smpscitem.Text = viewcol.name;
                if (smpscitem.Text == this.lblsmpsearch.Text) {
                    smpscitem.Checked = true;
                }
                this.btnsmpsearch.SubItems.Add(smpscitem);
            }
        }

        private void button3_MouseHover(object sender, EventArgs e) {
            Button btn = sender as Button;
            // Shows the hover background; button3_MouseLeave restores bg1.
            btn.BackgroundImage = Resources.bg2;
        }

        private void button3_MouseLeave(object sender, EventArgs e) {
            Button btn = sender as Button;
            btn.BackgroundImage = Resources.bg1;
        }

        private void gridx_Paint(object sender, PaintEventArgs e) {
        }
    }
}
