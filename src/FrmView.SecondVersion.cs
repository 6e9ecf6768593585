/*
 * Shows a configured list of records in a SourceGrid and offers search, totals, export, print,
 * import and delete for it. The item's XML config is read in Init, but the grid is only filled by
 * Bind when the form first becomes visible. Reload clears the grid and objlist and calls Bind
 * again. Three pieces of state are shared by delete, search, totals and the double-click handler:
 * _viewHash maps int column keys to ViewCol, objlist maps id strings to the entities shown, and
 * _idposition locates the key column. Row 0 is a caption, row 1 is the header and data starts at
 * row 2; a totals row, when present, is the last row and reads 合计 in column 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using Cost.Factory;
using Cost.Model;
using Cost.IDAL;
using Cost.Utility;
using System.Reflection;
using Cost.Enum;

namespace Cost.BLL
{
    public partial class FrmView : Form
    {
        #region  core

        /// <summary>
        /// Filled by BingSourceGrid in Bind and null before that. Its keys are the ints that
        /// UtilityItemView.getColPostion returns for a column name, and its values are ViewCol
        /// objects.
        /// </summary>
        SortedList _viewHash = null;
        /// <summary>
        /// Built in Init around the same objlist instance, so entities added while binding are
        /// visible to it. Its idposition is refreshed after every Bind.
        /// </summary>
        CellDbClickEvent _cdbc;

        /// <summary>
        /// 工作网页
        /// </summary>
        CostWebBrowser _webb = null;

        /// <summary>
        /// 模块配置
        /// </summary>
        MenuItemcfg _micfg = null;

        /// <summary>
        /// 存储Grid 显示的实体列表
        /// </summary>
        private SortedList objlist = new SortedList();

        /// <summary>
        /// 主键位置
        /// </summary>
        private int _idposition = -1;

        /// <summary>
        /// 主键名称
        /// </summary>
        private string _idname = "";

        /// <summary>
        /// This item's element in UtilityItemView.ItemViewCfg, selected by the assembly name. It
        /// supplies the coloumcollection, totlerow and fkrelation sections.
        /// </summary>
        private XElement _xeleitem;

        /// <summary>
        /// 合计列位置
        /// </summary>
        private int[] _colposition = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmView()
        {
            // No menu item is set here, so Init returns early and FrmView_VisibleChanged never
            // binds.
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="micfg">工具栏配置</param>
        public FrmView(MenuItemcfg micfg)
        {
            _micfg = micfg;
            InitializeComponent();
            // MaxSpan is set through the type name, so it is a grid-wide static value and not a
            // setting of gridx alone.
            SourceGrid.Grid.MaxSpan = 40;
            Init();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="micfg">菜单配置</param>
        /// <param name="webb">网页配置</param>
        public FrmView(MenuItemcfg micfg, CostWebBrowser webb)
        {
            _webb = webb;
            _micfg = micfg;
            InitializeComponent();
            SourceGrid.Grid.MaxSpan = 40;
            Init();
        }

        private void FrmView_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Ensures Bind runs only once on first visibility; every later refresh goes through
        /// update_Click.
        /// </summary>
        private bool _isLoaded = false;

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // The parameterless constructor gives no menu item, so there is nothing to bind.
            if (_micfg == null) return;
            // The assembly name is used as an XML element name. If no such element exists,
            // _xeleitem is null and getidName dereferences it on the next line.
            _xeleitem = UtilityItemView.ItemViewCfg.Element(_micfg.assembly);
            getidName(_xeleitem);
            // Receives the objlist instance itself, so later additions and removals made by this
            // form are seen by the double-click handler.
            _cdbc = new CellDbClickEvent(_micfg, this,objlist);
            // The two handlers work as a pair: SortingRangeRows saves the selected row object
            // before the sort, and SortedRangeRows selects that same object again at its new
            // index.
            gridx.SortingRangeRows += new SourceGrid.SortRangeRowsEventHandler(gridx_SortingRangeRows);
            gridx.SortedRangeRows += new SourceGrid.SortRangeRowsEventHandler(gridx_SortedRangeRows);
            // Import is offered only when the menu item names a viewfrm.
            if (!string.IsNullOrEmpty(_micfg.viewfrm))
                btnImport.Visible = true;
            else
                btnImport.Visible = false;
        }

        private void FrmView_VisibleChanged(object sender, EventArgs e)
        {

            // VisibleChanged also fires when the form is hidden; the flag and the null check limit
            // binding to the first change on a configured form.
            if (!_isLoaded && _micfg != null)
            {
                Bind();
                _isLoaded = true;
            }
        }

        /// <summary>
        /// 排序后事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void gridx_SortedRangeRows(object sender, SourceGrid.SortRangeRowsEventArgs e)
        {
            // After the sort, row[0] is the old selected index, which now holds a different row.
            // The saved GridRow is located by identity instead. For example, a row selected at
            // index 5 that moves to index 9 gives: deselect 5, select 9.
            int[] row = gridx.Selection.GetSelectionRegion().GetRowsIndex();
            if (_sortbeforerow != null && row.Length > 0)
            {
                int aft = gridx.Rows.IndexOf(_sortbeforerow);
                gridx.Selection.SelectRow(row[0], false);
                gridx.Selection.SelectRow(aft, true);
            }
        }


        SourceGrid.Grid.GridRow _sortbeforerow = null;

        /// <summary>
        /// 列排序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void gridx_SortingRangeRows(object sender, SourceGrid.SortRangeRowsEventArgs e)
        {
            // Passes the requested direction to the comparer before the rows are reordered.
            IGridCompare Ccp = e.CellComparer as IGridCompare;
            Ccp.Asc = e.Ascending;
            int[] selrows = gridx.Selection.GetSelectionRegion().GetRowsIndex();
            // Saves the GridRow object rather than its index, because indexes change during the
            // sort.
            if (selrows.Length > 0) _sortbeforerow = gridx.Rows[selrows[0]];
            
        }

        /// <summary>
        /// 绑定
        /// </summary>
        void Bind()
        {
            // Resets the grid to one row with two fixed rows and two fixed columns before the
            // factory adds its columns, header and data rows.
            gridx.RowsCount = 1;
            gridx.FixedRows = 2;
            gridx.FixedColumns = 2;
            // Returns the column map and fills objlist with the entities it places in the grid.
            _viewHash = BsnsFactory.CreateItemView().BingSourceGrid(
                _xeleitem.Element("coloumcollection"), _micfg, gridx, _cdbc, objlist);
            // Position of the column whose config name is 主键. _cdbc needs it to read the id of the
            // clicked row.
            _idposition = UtilityItemView.getColPostion("主键",_viewHash);
            _cdbc.idposition = _idposition;
           
            InitGridStyle();

            //添加合计行
            SourceGrid.Cells.Views.Cell tview = new SourceGrid.Cells.Views.Cell();
            tview.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
            // Inserting row 0 pushes the bound header to row 1 and the data to row 2 onward; other
            // methods rely on that layout. The caption cell spans every column and is used later
            // as the export file title.
            gridx.Rows.Insert(0);
            gridx[0, 0] = new SourceGrid.Cells.Cell(_micfg.itemtext);
            gridx[0, 0].ColumnSpan = gridx.ColumnsCount;
            gridx[0, 0].View = tview;


            // Added after the caption row exists, so the totals row lands after the last data row.
            addTotleRow();

            // The quick-search panel is shown only when a search column is stored for this
            // assembly, and the label holds that column's name.
            string colname = UtilityItemView.getSmpSearchColname(_micfg.assembly);
            if (string.IsNullOrEmpty(colname))
                pnlsmpsearch.Visible = false;
            else
            {
                pnlsmpsearch.Visible = true;
                lblsmpsearch.Text = colname;
            }
            // Builds the search-column choices from the freshly bound columns.
            BurnColumnChecked();

            // The stretch setting comes from config and is mirrored in the checkbox, whose handler
            // applies the same value to the grid.
            gridx.AutoStretchColumnsToFitWidth = UtilityItemView.getStretchState(_micfg.assembly);
            gridx.AutoSizeCells();
            checkstretch.Checked = gridx.AutoStretchColumnsToFitWidth;

        }

        /// <summary>
        /// 单屏查询后添加合计行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void addTotleRowEvent(object sender, EventArgs e)
        {

            // Passed to FrmSingleSearchView as a callback and also called by the quick search.
            // After rows are hidden or shown, the totals are rebuilt from the visible rows only.
            addTotleRow();
            gridx.AutoSizeCells();
        }

        /// <summary>
        /// 对一些特定的列进行求合
        /// </summary>
        private void addTotleRow()
        {
            // With two fixed rows, a count of two or fewer means there are only caption and header
            // rows, so no totals are built.
            if (gridx.RowsCount <= gridx.FixedRows) return;
            // The totlerow section lists, as col children, the names of the columns to sum;
            // without it no totals row is made.
            XElement totl = _xeleitem.Element("totlerow");

            #region 数据
            if (totl != null)
            {
                string totlrowname = totl.Attribute("name").Value;
                // Maps each configured column name to its grid position through _viewHash.
                IEnumerable<int> idx = (from xele in totl.Elements("col")
                                        select UtilityItemView.getColPostion(xele.Attribute("name").Value, _viewHash));
                List<int> alidx = idx.ToList<int>();
                // Drops hidden columns; i-- keeps the loop on the same index after Remove shifts
                // the list left.
                for (int i = 0; i < alidx.Count; i++) //删除不可见的列
                {
                    int col = alidx[i];
                    if (!gridx.Columns.IsColumnVisible(col))
                    {
                        alidx.Remove(col);
                        i--;
                    }
                }

                if (alidx.Count > 0)
                {
                    // Sorted ascending because CreateTotleRow spans each total cell up to the next
                    // total column.
                    alidx.Sort();
                    int[] colposition = alidx.ToArray();
                    decimal[] tots = TotleCol(colposition);
                    CreateTotleRow(colposition, tots);
                    _colposition = colposition;
                }
            }
            #endregion



        }

        /// <summary>
        /// 创建Totle行
        /// </summary>
        /// <returns></returns>
        void CreateTotleRow(int[] colposition, decimal[] tots)
        {
            // The index where a new row would be appended, which is one past the current last row.
            int index = gridx.RowsCount;

            // If a totals row already exists, it is shown again and only its values are rewritten;
            // its cell spans stay as first built.
            if (gridx[index - 1, 0].Value.ToString() == "合计")
            {
                gridx.Rows[index - 1].Visible = true;
                index--;
                int pcount = tots.Count();
                for (int i = 0; i < pcount; i++)
                {
                    gridx[index, colposition[i]].Value = getTotVal(colposition[i], tots[i]);
                }
            }
            else
            {
                // Appends a new row in which each total cell spans up to the next total column and
                // the last one spans to the grid end. Example with 8 columns and positions {3,5}:
                // the cell at 3 spans 2, the cell at 5 spans 3, and the 合计 label at column 0 spans
                // 3.
                gridx.Rows.Insert(index);
                int pcount = tots.Count();
                for (int i = 0; i < pcount; i++)
                {
                    gridx[index, colposition[i]] = new SourceGrid.Cells.Cell(getTotVal(colposition[i], tots[i]));
                    if (i != pcount - 1)
                        gridx[index, colposition[i]].ColumnSpan = colposition[i + 1] - colposition[i];
                    if (i == pcount - 1)
                        gridx[index, colposition[i]].ColumnSpan = gridx.ColumnsCount - colposition[i];
                }
                gridx[index, 0] = new SourceGrid.Cells.Cell("合计");
                gridx[index, 0].ColumnSpan = colposition[0];
            }

        }

        /// <summary>
        /// 取载合计显示值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        string getTotVal(int key, decimal val)
        {
            // Keeps at most two decimals and drops trailing zeros: 3.10 gives "3.1" and 7 gives
            // "7".
            string strval = val.ToString("0.##");
            // For money columns, the rounded string is parsed back and formatted by ItemViewStat.
            if (UtilityItemView.getDisType(key, _viewHash) == "money")
            {
                decimal amount = decimal.Parse(strval);
                strval = ivs.GetMoneyFormat(amount);
            }
            return strval;
        }

        /// <summary>
        /// 合计行数
        /// </summary>
        /// <param name="colposition">求和的列位置</param>
        /// <returns></returns>
        decimal[] TotleCol(int[] colposition)
        {
            // Excludes an existing totals row, then sums visible rows from index 2 upward for each
            // column. Null or empty cells count as 0; other non-numeric text makes decimal.Parse
            // throw. Example: visible values 2, "", and 3.5 give 5.5.
            int rowscount = gridx.Rows.Count;
            if (gridx[rowscount - 1, 0].Value.ToString() == "合计") rowscount--;
            int len = colposition.Count();
            decimal[] tot = new decimal[len];
            for (int j = 0; j < len; j++)
            {
                for (int i = 2; i < rowscount; i++)
                {
                    if (gridx.Rows.IsRowVisible(i))
                    {
                        object cellvalue = gridx[i, colposition[j]].Value;
                        if (cellvalue == null||cellvalue.ToString()=="") cellvalue = 0;
                        tot[j] += decimal.Parse(cellvalue.ToString());
                    }
                }
            }
            return tot;
        }



        /// <summary>
        /// 重新加载
        /// </summary>
        void update_Click(object sender, EventArgs e)
        {
            #region M
            // Empties rows, columns and the entity map so Bind starts from the same state as on
            // first load; the panel message is reset afterwards.
            gridx.Rows.Clear();
            gridx.Columns.Clear();
            objlist.Clear();
            Bind();
            OrigingPnl();
            #endregion
        }

        private void InitGridStyle()
        {
            #region M
            // The border is read, changed and assigned back rather than edited in place.
            DevAge.Drawing.RectangleBorder rb = gridx.Selection.Border;
            rb.SetWidth(0);
            gridx.Selection.Border = rb;
            // Single selection keeps the sort and Enter handlers on a single row; they read only
            // the first selected row.
            gridx.Selection.EnableMultiSelection = false;
            #endregion

           
        }


        void getidName(XElement xeleitem)
        {
            // The key's field name is the colum attribute of the coloum entry named 主键. First
            // throws InvalidOperationException when there is no such entry.
            IEnumerable<string> pks = from ele in xeleitem.Element("coloumcollection").Elements("coloum")
                                      where ele.Attribute("name").Value == "主键"
                                      select ele.Attribute("colum").Value;
            // Later passed to daop.Delete as the key name for the collected ids.
            _idname = pks.First();
        }

        FkRelation[] getFkRelationTrue()
        {
            // Only fk entries whose relationtype is "true" are kept, and usecoloum becomes "" when
            // it is absent. A missing fkrelation section returns null, which btndelete_Click
            // treats as a table needing no reference checks.
            XElement xele = _xeleitem.Element("fkrelation");
            if (xele != null)
            {
                var fkrel = from ele in xele.Elements("fk")
                            where ele.Attribute("relationtype").Value == "true"
                            select new FkRelation()
                            {
                                Value = ele.Attribute("value").Value,
                                Text = ele.Attribute("text").Value,
                                UseColoum = ele.Attribute("usecoloum") == null ? "" : ele.Attribute("usecoloum").Value
                            };
                return fkrel.ToArray();
            }
            return null;

        }

        #endregion M


        private void btnToHtml_Click(object sender, EventArgs e)
        {
            try
            {
                // Restricts the picker to file-system folders. The file name is the caption from
                // cell [0,0] plus UtilityFileOpt.burndatename() and .htm, and FileMode.Create
                // overwrites an existing file.
                ShellFolderBrowser sfb = new ShellFolderBrowser();
                sfb.BrowseFlags = BrowseFlags.BIF_RETURNONLYFSDIRS | BrowseFlags.BIF_VALIDATE | BrowseFlags.BIF_NEWDIALOGSTYLE;
            
                if (sfb.ShowDialog())
                {
                    string path = sfb.FolderPath;
                    string title = gridx[0, 0].Value.ToString();
                    path = Path.Combine(path, title + UtilityFileOpt.burndatename() + ".htm");
                    using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        // Writes gridx, including its caption and totals rows, into the open
                        // stream.
                        SourceGrid.Exporter.HTML htmlExporter = new SourceGrid.Exporter.HTML((SourceGrid.Exporter.ExportHTMLMode)63, Path.GetTempPath(), "", stream);
                        htmlExporter.Export(new SourceGrid.GridVirtual[] { gridx });
                        stream.Close();
                    }
                }
                // Resets the panel message whether the dialog was accepted or cancelled; any
                // exception goes to the error dialog instead.
                OrigingPnl();
            }
            catch (Exception ex)
            {
                DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "HTML Export Error");
            }
        }

        private void btnToCVS_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fb = new FolderBrowserDialog();
                if (fb.ShowDialog() == DialogResult.OK)
                {
                    string path = fb.SelectedPath;
                    string title = gridx[0, 0].Value.ToString();
                    path = Path.Combine(path, title + UtilityFileOpt.burndatename() + ".csv");
                    // Passing false overwrites any existing file, and the text is written in the
                    // system default encoding.
                    using (StreamWriter stream = new StreamWriter(path, false, Encoding.Default))
                    {

                        SourceGrid.Exporter.CSV scvExporter = new SourceGrid.Exporter.CSV();
                        scvExporter.Export(stream, new SourceGrid.GridVirtual[] { gridx });
                        stream.Close();
                    }
                }
                OrigingPnl();
            }
            catch (Exception ex)
            {
                DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "CSV Export Error");
            }
        }

        private void btnToImage_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fb = new FolderBrowserDialog();


                if (fb.ShowDialog() == DialogResult.OK)
                {
                    string path = fb.SelectedPath;
                    string title = gridx[0, 0].Value.ToString();
                    path = Path.Combine(path, title + UtilityFileOpt.burndatename() + ".bmp");
                    // Renders the grid's complete range into a bitmap; the using block disposes it
                    // once it has been saved.
                    using (Bitmap bmp = new SourceGrid.Exporter.Image().Export(new SourceGrid.GridVirtual[] { gridx }, new SourceGrid.Range[] { gridx.CompleteRange }))
                    {
                        bmp.Save(path);
                    }
                }
                OrigingPnl();
            }
            catch (Exception ex)
            {
                DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "BITMAP Export Error");
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {

            // Gets the browser control and info panel for this menu item from ContentCtr, then
            // shows the browser.
            CostWebBrowser webb = ContentCtr.getWebContentCtl(_micfg,true) as CostWebBrowser;
            Panel pnl = ContentCtr.getInfoPanel(_micfg) as Panel;
            UtilityContent.ShowBrowser(webb, pnl, this);
        }

        private void btndelete_Click(object sender, EventArgs e)
        {


            // Cancel leaves everything untouched.
            if (MessageBox.Show("确定要删除数据?", "确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                return;
            }
            IActionTemplate daop = DBFactory.CreateAction();

            // Scans data rows for checked boxes in column 0 and skips the totals row. bool.Parse
            // accepts "True" or "False" in any case.
            int rcount = gridx.Rows.Count;
            int colcount = gridx.Columns.Count;
            ArrayList alreaddel = new ArrayList();
            ArrayList msg = new ArrayList();
            ArrayList ids = new ArrayList();
            // Holds the first checked row's entity; it is the object passed to daop.Delete
            // together with every collected id.
            object ob = null;
            bool checksignal = false; //有没有勾选删除
            for (int index = gridx.FixedRows; index < rcount; index++)
            {
                string errormsg = "{0}中使用了{1} {2}:{3}的信息,不能删除!";
                bool del = true; //可以删除的标志
                string chk = gridx[index, 0].Value.ToString();
                if (chk == "合计") continue;
                if (bool.Parse(chk))
                {
                    checksignal = true;
                    // A null result means no reference checks apply, so every checked row is
                    // queued for deletion.
                    FkRelation[] fkrel = getFkRelationTrue();
                    object idobj = gridx[index, _idposition].Value;
                    string idvalue = idobj.ToString();
                    if (fkrel == null) //主表
                    {
                        if (ob == null) ob = objlist[idvalue];
                        ids.Add(idvalue);
                        alreaddel.Add(index);
                        continue;
                    }
                    else  //从表
                    {
                        object obb = objlist[idvalue];
                        if (ob == null) ob = obb;
                        // Reloads the entity through daop and reads each configured relation
                        // property by reflection, using public instance members declared on the
                        // type itself. A non-empty list means other records still use this one, so
                        // the row is skipped and a message names the relation text, the item text,
                        // the usecoloum column's caption and this row's value.
                        object loaded = daop.Load(obb.GetType(), idobj);
                        foreach (FkRelation fkre in fkrel)
                        {
                            object val = loaded.GetType().GetProperty(fkre.Value, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance).GetValue(loaded, null);
                            if (val != null)
                            {
                                IList ret = val as IList;
                                if (ret.Count > 0)
                                {
                                    int colpos = UtilityItemView.getColPostion(fkre.UseColoum, _viewHash);
                                    // Row 1 is the header row, so colcaption is the column's caption and
                                    // colvalue is this row's value.
                                    string colcaption = gridx[1, colpos].Value.ToString();
                                    string colvalue = gridx[index, colpos].Value == null ? null : gridx[index, colpos].Value.ToString();
                                    // errormsg is reset for every row, so formatting it once per
                                    // row keeps the placeholders fresh.
                                    errormsg = string.Format(errormsg, fkre.Text, _micfg.itemtext, colcaption, colvalue);
                                    msg.Add(errormsg);
                                    del = false;
                                    break;
                                }
                            }
                        }
                        // Only rows with no referencing records are queued for deletion and for
                        // removal from the grid.
                        if (del)
                        {
                            ids.Add(idvalue);
                            alreaddel.Add(index);
                        }
                    }
                }
            }

            CostPanel pnl = findPanel();

            try
            {
                // With nothing checked, a prompt is shown and nothing is deleted.
                if (!checksignal)
                {
                    pnl.SetMsg(true, "请选则删除项");
                    return;
                }

                // One Delete call removes all queued ids. The blocked-row messages follow, the
                // session is closed, and then the rows are removed from the grid. On an exception
                // the session is closed, a failure message is shown and the grid is left as it
                // was.
                daop.Delete(ob, _idname, ids);
                pnl.SetMsg(true, "删除成功!");

                ShowMsg(msg);
                daop.closeSession();
                Clear(alreaddel);
            }
            catch (Exception)
            {
                daop.closeSession();
                pnl.SetMsg(false, "删除失败!");
            }




        }

        private void Clear(ArrayList alreaddel)
        {
            // Descending order keeps the indexes still to remove valid. For rows 3 and 7, row 7 is
            // removed first, then row 3. Each row's id is read before removal so its objlist entry
            // can be dropped, and the totals are recomputed afterwards.
            alreaddel.Sort(CompareFactory.ListIntDESC());
            foreach (int rowindex in alreaddel)
            {
                object id = gridx[rowindex, _idposition].Value;
                objlist.Remove(id.ToString());
                gridx.Rows.Remove(rowindex);
            }
            addTotleRow();
            gridx.AutoSizeCells();
            gridx.Update();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Fewer than three rows means caption and header only, so there is nothing to print.
            if (gridx.RowsCount<3)
            {
                findPanel().SetMsg(false, "没有打印数据");
                return;
            }
            // printcol starts empty and the same list is passed to PrintSetting and then to
            // GridPrint.
            int[] total= Gettotlecol();
            IList printcol = new ArrayList();
            PrintSetting ps = new PrintSetting(gridx, printcol);
            if (ps.ShowDialog()==DialogResult.OK )
            {
                GridPrint print = new GridPrint(printcol,total);
                print.Print_Grid(gridx, findPanel(),this);
            }
            else
            {
                OrigingPnl();
            }

        }

        /// <summary>
        /// 获取合计列的列位置
        /// </summary>
        /// <returns></returns>
        private int[] Gettotlecol()
        {
            // Walks the totals row: column 0 is always included, then each non-null cell after the
            // label span adds its column and skips its span. For positions {3,5} this returns
            // {0,3,5}; with no totals row it returns an empty array.
            int rowcount=gridx.RowsCount;
            IList<int> totcol = new List<int>();
            if (gridx[rowcount - 1, 0].Value.ToString() == "合计")
            {
                totcol.Add(0);
                int cspan=gridx[rowcount - 1, 0].ColumnSpan;
                int colcount = gridx.ColumnsCount;
                for (int i = cspan; i < colcount; i++)
                {
                    if (gridx[rowcount - 1, i].Value!= null)
                    {
                        totcol.Add(i);
                        cspan = gridx[rowcount - 1, i].ColumnSpan;
                        i += cspan - 1;
                    }
                }
            }
            return totcol.ToArray<int>();
        }

        private void ShowMsg(IList msglist)
        {
            // An empty list shows nothing.
            if (msglist.Count > 0)
            {

                CostPanel pnl = findPanel();
                pnl.SetMsg(false, msglist);
            }
         

        }

        CostPanel findPanel()
        {
            // Expects the CostPanel to be the parent's last child control; `as` yields null
            // otherwise.
            Control pnl = this.Parent;
            Control cost = pnl.Controls[pnl.Controls.Count -1];
            return cost as CostPanel;
        }

        private void FrmView_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter acts like a double-click on the active cell. It is ignored when there is no
            // active cell (-1,-1) or when the active cell is the caption at 0,0.
            if (e.KeyValue == (int)Keys.Enter)
            {
                SourceGrid.Position pa = gridx.Selection.ActivePosition;
                if (pa.Column == -1 && pa.Row == -1 || pa.Column == 0 && pa.Row == 0) return;
                SourceGrid.CellContext cc = new SourceGrid.CellContext(gridx, pa);
                _cdbc.OnDoubleClick(cc,null);
            }
        }

        IList cdslist = null;

        private void linklabsearch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Created once and kept across dialog openings, so search conditions persist. An empty
            // list after OK sets the label to 全部.
            if (cdslist == null) cdslist = new ArrayList();
            FrmSingleSearchView fsv = new FrmSingleSearchView(_viewHash, gridx, addTotleRowEvent, cdslist, searchtextlab, orginlab);
            if (fsv.ShowDialog() == DialogResult.OK)
            {
                if (cdslist.Count <= 0)
                    searchtextlab.Text = "全部";

            }
            OrigingPnl();
            // Rebuilds the search-column choices after the dialog has been closed.
            BurnColumnChecked();
        }

        private void OrigingPnl()
        {
            CostPanel pnl = findPanel();
            pnl.SetMsg(true, "信息版");
        }

        private void checkstretch_CheckedChanged(object sender, EventArgs e)
        {
            // Applies the checkbox state directly and resizes cells to match.
            gridx.AutoStretchColumnsToFitWidth = checkstretch.Checked;
            gridx.AutoSizeCells();

        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // A successful import triggers a full reload through the reload handler.
            ImportData idt = new ImportData(_micfg);
           
            if (idt.ShowDialog() == DialogResult.OK)
            {
                update_Click(sender, e);
            }
        }

        /// <summary>
        /// Used by getTotVal to format money totals.
        /// </summary>
        ItemViewStat ivs = new ItemViewStat();

        private void btnsmpsearch_Click(object sender, EventArgs e)
        {
            // Empty text shows every row from index 2 upward. Otherwise a row stays visible only
            // when its cell contains the text (case-sensitive IndexOf). The loop also reaches the
            // totals row; CreateTotleRow shows it again when the totals are rebuilt at the end.
            string col = lblsmpsearch.Text;
            string strsearch = txtsmpsearch.Text;
            int rowcount=gridx.RowsCount;
            if (string.IsNullOrEmpty(strsearch))
            {
                for (int i = 2; i < rowcount; i++)
                {
                    if (!gridx.Rows.IsRowVisible(i))
                                        gridx.Rows[i].Visible = true;
                }
            }
            else
            {
                int colposition=UtilityItemView.getColPostion(col, _viewHash);
                // Resolves the ViewCol's column object to its current grid index, which is the
                // index used to read the cells.
                ViewCol vcol = (ViewCol)_viewHash[colposition];
                int indcol = gridx.Columns.IndexOf(vcol.gdcolumn);
                for (int i = 2; i < rowcount; i++)
                {
                    object content = gridx[i, indcol].Value;
                    string con = content == null ? "" : content.ToString();
                    if (con.IndexOf(strsearch) != -1)
                        gridx.Rows[i].Visible = true;
                    else
                        gridx.Rows[i].Visible = false;
                }
            }
            addTotleRowEvent(null, null);
        }

        private void smpscheck_CheckedChanged(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
        {
            // Choosing a column updates the label and saves the choice for this assembly through
            // ChangeItvCfg.
            lblsmpsearch.Text = e.NewChecked.Text;
            UtilityItemView.ChangeItvCfg(_micfg.assembly, lblsmpsearch.Text);
        }

        private void BurnColumnChecked()
        {
            // Cleared first so repeated calls don't duplicate entries. Each visible column gets
            // one radio item, and the one matching the label is checked.
            btnsmpsearch.SubItems.Clear();
            foreach (int key in _viewHash.Keys)
            {
               ViewCol viewcol=(ViewCol)_viewHash[key];
               if (viewcol.gdcolumn.Visible)
               {
                   DevComponents.DotNetBar.CheckBoxItem ck = new DevComponents.DotNetBar.CheckBoxItem();
                   ck.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                   ck.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(smpscheck_CheckedChanged);
                   ck.Text = viewcol.name;
                   if (ck.Text == lblsmpsearch.Text) ck.Checked = true;
                   btnsmpsearch.SubItems.Add(ck);
               }
            }
        }





        private void button3_MouseHover(object sender, EventArgs e)
        {
            // Hover swaps in the bg2 resource and leave restores bg1; sender must be a Button for
            // the `as` cast to succeed.
            Button b = sender as Button;
            b.BackgroundImage = Cost.BLL.Properties.Resources.bg2;

        }

        private void button3_MouseLeave(object sender, EventArgs e)
        {
            Button b = sender as Button;
            b.BackgroundImage = Cost.BLL.Properties.Resources.bg1;
        }

        private void gridx_Paint(object sender, PaintEventArgs e)
        {

        }


    }
}
