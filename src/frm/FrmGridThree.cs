/*
 * Shows three stacked SourceGrid grids and supplies the shared behaviour a subclass builds on: the
 * subclass fills the grids in Frm_Load, returns the search dialog from getFssV, and handles grid1
 * and grid2 clicks. Cells made by SetGridCellValue get a click controller chosen by the grid's
 * Name, and a double-click in grid3 opens a detail view for that row's record. The three grids
 * share one pair of sort handlers, which keep the selected row selected through a sort by way of
 * _sortbeforerow. Printing and the CSV, HTML and bitmap exports each take all three grids in
 * grid1, grid2, grid3 order.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Cost.Utility;
using Cost.Factory;
using Cost.Model;
using Cost.IDAL;
using SourceGrid.Exporter;

namespace Cost.BLL.frm
{
    public partial class FrmGridThree : Form
    {
        /// <summary>
        /// The controllers' events are routed to the virtual hooks. SourceGrid.Grid.MaxSpan is
        /// static, so setting it here applies to every grid in the process, not just this form's.
        /// </summary>
        public FrmGridThree()
        {
            InitializeComponent();
            gd1celldbclick.grid1clck += new EventHandler(gd1celldbclick_grid1clck);
            gd2celldbclick.grid1clck += new EventHandler(gd2celldbclick_grid1clck);
            gd3celldbclick.gridxdbclick += new EventHandler(gd3celldbclick_gridxdbclick);
            grid1.SortingRangeRows += new SourceGrid.SortRangeRowsEventHandler(grid1_SortingRangeRows);
            grid2.SortingRangeRows += new SourceGrid.SortRangeRowsEventHandler(grid1_SortingRangeRows);
            grid3.SortingRangeRows += new SourceGrid.SortRangeRowsEventHandler(grid1_SortingRangeRows);
            grid1.SortedRangeRows += new SourceGrid.SortRangeRowsEventHandler(grid1_SortedRangeRows);
            grid2.SortedRangeRows += new SourceGrid.SortRangeRowsEventHandler(grid1_SortedRangeRows);
            grid3.SortedRangeRows += new SourceGrid.SortRangeRowsEventHandler(grid1_SortedRangeRows);
            SourceGrid.Grid.MaxSpan = 40;
            _iact = DBFactory.CreateAction();
            _iact.UserOldSession = true;
        }

        #region myevent

        /// <summary>
        /// grid3 rows are expected to hold the primary key in column 1 and the assembly name in the
        /// last column. typehash maps that assembly name to a Hashtable of key to model object.
        /// </summary>
        protected void gd3celldbclick_gridxdbclick(object sender, EventArgs e)
        {
            int selectrow = ((SourceGrid.CellContext)sender).CellRange.Start.Row;
            string assembly = grid3[selectrow, grid3.ColumnsCount - 1].Value.ToString();
            string valuePrimaryKey = grid3[selectrow, 1].Value.ToString();

            Hashtable modelhash = (Hashtable)typehash[assembly];
            object obj = modelhash[valuePrimaryKey];
            MenuItemcfg mc = new MenuItemcfg();
            mc.assembly = assembly;
            Type typ = obj.GetType();
            string basety = typ.BaseType.Name;
            // Only one level is climbed: if the object's class derives from anything other than
            // Object, its direct base type becomes the type that is loaded and whose namespace is
            // used.
            if (basety != "Object")
                typ = typ.BaseType;
            mc.modelassembly = typ.Namespace;
            
            UtilityMenuCfg.getItemText(mc);

            CostWebBrowser webctl = (CostWebBrowser)ContentCtr.getWebContentCtl(mc, false);
            webctl.Idobj =valuePrimaryKey;
            IActionTemplate iact = DBFactory.CreateAction();
            // temphash is cleared before each use, so it holds only the record just loaded.
            temphash.Clear();
            // The record is loaded again through a new action object instead of using the cached
            // one; int.Parse throws FormatException if the key is not an integer.
            object mobj = iact.Load(typ, int.Parse(valuePrimaryKey));
            temphash.Add(valuePrimaryKey,mobj);
            webctl.Iact = iact;
            webctl.objhash = temphash;
            UtilityFaceForm.controlfrm = webctl;
            UtilityFaceForm.IsSelectNew = true;
            UtilityFaceForm.btnRaise(mc.itemname);
            // Ends by rerunning Frm_Load through the update handler, with null sender and args.
            btnupdate_Click(null, null);
        }

        /// <summary>
        /// Runs after a sort. If a row was recorded before the sort, the selection moves from the
        /// old index to that row's new index. For example, if row 5 was selected and the sort moves
        /// it to position 2, row 5 is deselected and row 2 is selected.
        /// </summary>
        protected void grid1_SortedRangeRows(object sender, SourceGrid.SortRangeRowsEventArgs e)
        {
            SourceGrid.Grid grx = (SourceGrid.Grid)sender;
            int[] selection = grx.Selection.GetSelectionRegion().GetRowsIndex();
            if (_sortbeforerow != null && selection.Length > 0)
            {
                int curindex = grx.Rows.IndexOf(_sortbeforerow);
                grx.Selection.SelectRow(selection[0], false);
                grx.Selection.SelectRow(curindex, true);
            }
        }

        /// <summary>
        /// The cast requires the header's comparer to implement IGridCompare, which holds for
        /// headers built by CreateHeader. The row object, not its index, is recorded because the
        /// index changes during the sort.
        /// </summary>
        protected void grid1_SortingRangeRows(object sender, SourceGrid.SortRangeRowsEventArgs e)
        {
            IGridCompare comparer = (IGridCompare)e.CellComparer;
            comparer.Asc = e.Ascending;
            SourceGrid.Grid grx = (SourceGrid.Grid)sender;
            int[] selection = grx.Selection.GetSelectionRegion().GetRowsIndex();
            if (selection.Length > 0)
                _sortbeforerow = grx.Rows[selection[0]];
        }
        #endregion

        #region 单元生成
        /// <summary>
        /// The comparer from CompareFactory.GridxCompare is what grid1_SortingRangeRows later casts
        /// and sets the sort direction on.
        /// </summary>
        protected SourceGrid.Cells.ColumnHeader CreateHeader(string headname)
        {
            return new SourceGrid.Cells.ColumnHeader(headname)
            {
                SortComparer = CompareFactory.GridxCompare()
            };

        }

        protected void SetGridCellValue(SourceGrid.Grid gridx, int row, int col, object value)
        {
            gridx[row, col] = new SourceGrid.Cells.Cell(value);
            gridx[row, col].View = viewNormal;
            // The controller is chosen by the grid's Name: any grid not named "grid1" or "grid2",
            // not only grid3, gets the double-click controller that opens a detail view.
            if (gridx.Name == "grid1")
                gridx[row, col].AddController(gd1celldbclick);
            else if (gridx.Name == "grid2")
                gridx[row, col].AddController(gd2celldbclick);
            else gridx[row, col].AddController(gd3celldbclick);

        }


        #endregion

        #region 网格风格设置
        /// <summary>
        /// 设置网格的样式,包括选择类型和头部偏移,不要设置开关,开关在刷新时设置
        /// </summary>
        /// <param name="gridx"></param>
        protected void SetGridXStyle(SourceGrid.Grid gridx)
        {
            gridx.RowsCount = 1;
            gridx.FixedRows = 2;
            gridx.FixedColumns = 2;
            // This replaces the Row selection mode set in the designer with column selection, and
            // the zero-width border hides the selection frame.
            gridx.SelectionMode = SourceGrid.GridSelectionMode.Column;
            DevAge.Drawing.RectangleBorder rb = gridx.Selection.Border;
            rb.SetWidth(0);
            gridx.Selection.Border = rb;
            gridx.Selection.EnableMultiSelection = false;
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// Also called with null arguments from the grid3 double-click handler, so Frm_Load must
        /// not depend on sender or e.
        /// </summary>
        protected void btnupdate_Click(object sender, EventArgs e)
        {
            Frm_Load(sender,e);
        }

        protected void linklabsearch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // cdslist is created on first use so the search dialog always has a list to fill.
            if (cdslist == null)
                cdslist = new ArrayList();
            // The base getFssV returns null, so a subclass must override it before this link can
            // be used.
            FrmSingleSearchView fssv = getFssV() ;
            if (fssv.ShowDialog()==DialogResult.OK)
            {
                // On OK with no conditions chosen, the label is reset to "全部".
                if (!(cdslist.Count > 0))
                    searchtextlab.Text = "全部";
            }
        } 
        protected CostPanel findPanel(Control ctl)
        {
            // The control passed in must have a CostPanel as its last child; otherwise the cast
            // throws InvalidCastException.
            return (CostPanel)ctl.Controls[ctl.Controls.Count - 1];
        }
        #endregion

        #region 打印
        private void btnprint_Click(object sender, EventArgs e)
        {
            // The queue starts empty and is handed first to the print settings dialog and then to
            // Print_Grids.
            Queue Gq = new Queue();
            StatPrintSetting sps = new StatPrintSetting(Gq,new SourceGrid.Grid[]{grid1,grid2,grid3});
          
            if (sps.ShowDialog() == DialogResult.OK)
            {
                GridPrint gp=new GridPrint(null, null);
                gp.Print_Grids(Gq, findPanel(this.Parent), this);
            }
        }
        #endregion

        #region 虚办法
        /// <summary>
        /// The empty virtual methods below are hooks for subclasses; Frm_Load is attached to the
        /// form's Load event and is also rerun by the update button.
        /// </summary>
        protected virtual void addTotleRowEvent(object sender, EventArgs e)
        {

        }
    
        protected virtual FrmSingleSearchView getFssV()
        {
            return null;
        }
        protected virtual void gd1celldbclick_grid1clck(object sender, EventArgs e)
        {

        }

        protected virtual void gd2celldbclick_grid1clck(object sender, EventArgs e)
        {

        }

        protected virtual void Frm_Load(object sender, EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// After the stretch flag changes, the cells are resized so that the new setting takes
        /// effect at once.
        /// </summary>
        private void checkstretch_CheckStateChanged(object sender, EventArgs e)
        {
            grid1.AutoStretchColumnsToFitWidth = checkstretch.Checked;
            grid2.AutoStretchColumnsToFitWidth = checkstretch.Checked;
            grid3.AutoStretchColumnsToFitWidth = checkstretch.Checked;
            grid1.AutoSizeCells();
            grid2.AutoSizeCells();
            grid3.AutoSizeCells();
        }

        private void btncvs_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    string path = fbd.SelectedPath;
                    // The file name is the value in grid1's top-left cell followed by
                    // burndatename's result. If that cell has no value, ToString throws, and the
                    // error is shown by the catch block.
                    string prefix = grid1[0, 0].Value.ToString();
                    path = System.IO.Path.Combine(path, prefix + UtilityFileOpt.burndatename() + ".csv");
                    // Encoding.Default writes the text in the system's ANSI code page.
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path, false, Encoding.Default))
                    {
                        SourceGrid.Exporter.CSV csv = new SourceGrid.Exporter.CSV();
                        csv.Export(writer, new SourceGrid.GridVirtual[] { grid1, grid2, grid3 });
                        writer.Close();
                    }
                }
                // The parent's panel message is reset even when the folder dialog is cancelled.
                OrigingPnl();
            }
            catch (Exception ex)
            {
                DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "CSV Export Error");
            }
        }

        private void btnhtml_Click(object sender, EventArgs e)
        {
            try
            {
                ShellFolderBrowser sfb = new ShellFolderBrowser();
                // The flags allow only file system folders to be picked.
                sfb.BrowseFlags = (BrowseFlags.NewDialogStyle | BrowseFlags.Validate | BrowseFlags.ReturnOnlyFSDirs);
                if (sfb.ShowDialog())
                {
                    string path = sfb.FolderPath;
                    string prefix = grid1[0, 0].Value.ToString();
                    path = System.IO.Path.Combine(path, prefix + UtilityFileOpt.burndatename() + ".htm");
                    using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                    {
                      HTML html = new HTML(ExportHTMLMode.SaveCssClass|ExportHTMLMode.SaveRowGroup|ExportHTMLMode.SaveDefaultCssClass|ExportHTMLMode.SaveCellStyleCssClass, System.IO.Path.GetTempPath(), "", stream);
                        html.Export(new SourceGrid.GridVirtual[] { grid1, grid2, grid3});
                        stream.Close();
                    }
                }
                OrigingPnl();
             }
            catch (Exception ex)
            {
                DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "HTML Export Error");
            }
        }

        private void btnimage_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    string path = fbd.SelectedPath;
                    string prefix = grid1[0, 0].Value.ToString();
                    path = System.IO.Path.Combine(path, prefix + UtilityFileOpt.burndatename() + ".bmp");
                    Image image = new Image();
                    // Each grid is drawn over its CompleteRange, so the bitmap covers every row
                    // and column, not just the visible area.
                    using (System.Drawing.Bitmap res = image.Export(new SourceGrid.GridVirtual[] { grid1, grid2, grid3 }, new SourceGrid.Range[]{grid1.CompleteRange,
																				grid2.CompleteRange,
																				grid3.CompleteRange}))
                        res.Save(path);
            
                }
                OrigingPnl();
            }
            catch (Exception ex)
            {
                DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "BITMAP Export Error");
            }
        }
        /// <summary>
        /// Resets the message on the parent's CostPanel after an export.
        /// </summary>
        void OrigingPnl()
        {
            findPanel(this.Parent).SetMsg(true, "信息版");
        }
    }
}
