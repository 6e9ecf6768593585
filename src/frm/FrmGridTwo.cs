/*
 * Provides a base form that shows two SourceGrid grids, with grid1 docked on top and grid2 filling
 * the space below it, plus a toolbar for refresh, print, and CSV, HTML or bitmap export.
 * Subclasses fill the grids by overriding the virtual hooks Frm_Load, getFssV and the two
 * cell-click handlers. Cells built through SetGridCellValue get a click controller chosen by grid
 * name, and those controllers raise events wired in the constructor. Both grids share one pair of
 * sort handlers, which carry the selected row across a sort through _sortbeforerow. Every export
 * names its file from grid1's top-left cell, writes both grids, and then resets the parent
 * CostPanel's message.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevAge.Drawing;
using DevAge.Windows.Forms;
using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Views;
using Cost.Factory;
using Cost.Model;
using Cost.IDAL;
using Cost.Utility;
using Cost.Enum;
using DevComponents.DotNetBar;
using System.IO;
using System.Xml.Linq;
using Cost.Model.Fctn;

namespace Cost.BLL.frm
{
    public partial class FrmGridTwo : Form
    {
        /// <summary>
        /// Created in the constructor; the grid2 click handler makes its own separate action object
        /// instead of using this one.
        /// </summary>
        protected IActionTemplate _iact=null;
        /// <summary>
        /// One shared alternating white/WhiteSmoke view, assigned to every cell that
        /// SetGridCellValue creates.
        /// </summary>
        protected CellBackColorAlternate viewNormal = new CellBackColorAlternate(Color.White, Color.WhiteSmoke);
        protected Grid grid2;
        protected Grid grid1;
        /// <summary>
        /// Written by the sorting handler and read by the sorted handler; both grids share it, and
        /// it keeps its last value when a sort starts with nothing selected.
        /// </summary>
        protected Grid.GridRow _sortbeforerow = null;
        /// <summary>
        /// SetGridCellValue attaches these controllers to cells; their events reach the virtual
        /// handlers subscribed in the constructor.
        /// </summary>
        protected Grid1CellClickEvent gd1celldbclick = new Grid1CellClickEvent();
        protected GridxDbClickEvent gd2celldbclick = new GridxDbClickEvent();
        protected Panel pnlSearch;
        protected Label orginlab;
        protected LabelX searchtextlab;
        protected LinkLabel linklabsearch;
        protected Panel panel1;
        protected Panel panel2;
        /// <summary>
        /// The grid2 click handler reads it as a map from the assembly string in grid2's last
        /// column to a Hashtable of objects keyed by primary-key text.
        /// </summary>
        protected Hashtable typehash = new Hashtable();
        /// <summary>
        /// Cleared and refilled with one reloaded object on each grid2 click, then handed to the
        /// opened browser control as its objhash, so that control holds this same instance.
        /// </summary>
        protected SortedList temphash = new SortedList();
        protected MenuStrip menuStrip1;
        protected ToolStripMenuItem toolStripMenuItem1;
        protected ToolStripMenuItem toolStripMenuItem2;
        protected ToolStripMenuItem toolStripMenuItem3;
        protected CheckBox checkstretch;
        protected ToolStripMenuItem toolStripMenuItem4;
        protected ToolStripMenuItem toolStripMenuItem5;
        protected ToolStripMenuItem toolStripMenuItem6;
        /// <summary>
        /// Created lazily by the search-link handlers; after OK, an empty list makes the label show
        /// 全部.
        /// </summary>
        protected IList cdslist=null;

        public FrmGridTwo()
        {
            // Must run first, because grid1 and grid2 are created inside it and the subscriptions
            // below would otherwise dereference null.
            InitializeComponent();
            this.gd1celldbclick.grid1clck += new EventHandler(this.gd1celldbclick_grid1clck);
            this.gd2celldbclick.gridxdbclick += new EventHandler(this.gd2celldbclick_gridxdbclick);
            // Both grids use the same sort handlers, which tell the grids apart by sender.
            this.grid1.SortingRangeRows += new SourceGrid.SortRangeRowsEventHandler(this.grid1_SortingRangeRows);
            this.grid2.SortingRangeRows += new SourceGrid.SortRangeRowsEventHandler(this.grid1_SortingRangeRows);
            this.grid1.SortedRangeRows += new SourceGrid.SortRangeRowsEventHandler(this.grid1_SortedRangeRows);
            this.grid2.SortedRangeRows += new SourceGrid.SortRangeRowsEventHandler(this.grid1_SortedRangeRows);
            // MaxSpan is static, so this setting applies to every SourceGrid.Grid in the process,
            // not just this form.
            SourceGrid.Grid.MaxSpan = 40;
            _iact = DBFactory.CreateAction();
        }

        /// <summary>
        /// Casts the last child control of ctl to CostPanel; any other control type there throws
        /// InvalidCastException. Printing and the export message reset call it with this.Parent.
        /// </summary>
        protected CostPanel findPanel(Control ctl) { 
           return (CostPanel)ctl.Controls[ctl.Controls.Count-1];
        }
      /// <summary>
      /// 排序结束事件
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
        private void grid1_SortedRangeRows(object sender, SourceGrid.SortRangeRowsEventArgs e)
        {
            // After a sort, the selection still points at the old index, which now holds another
            // row. For example, if the remembered row was at 5 and is now at 9, row 5 is
            // deselected and row 9 is selected.
            Grid gridvl = (Grid)sender;
            int[] rowindexarr=gridvl.Selection.GetSelectionRegion().GetRowsIndex();
            if(_sortbeforerow!=null&&rowindexarr.Length>0)
            {
              int curindex=gridvl.Rows.IndexOf(_sortbeforerow);
              gridvl.Selection.SelectRow(rowindexarr[0],false);
              gridvl.Selection.SelectRow(curindex,true);
            }
        }
      /// <summary>
      ///获取排序前的当前行
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
        private void grid1_SortingRangeRows(object sender, SourceGrid.SortRangeRowsEventArgs e)
        {
            ((IGridCompare)e.CellComparer).Asc = e.Ascending;
            // The cast above requires the column's comparer to implement IGridCompare; it receives
            // the sort direction before any rows are compared.
            Grid gridvl = (Grid)sender;
            int[] rowindexarr=gridvl.Selection.GetSelectionRegion().GetRowsIndex();
            // Only the first selected row is remembered; with no selection, _sortbeforerow keeps
            // whatever it held before.
            if (rowindexarr.Length > 0) _sortbeforerow = gridvl.Rows[rowindexarr[0]];
        }

        /// <summary>
        /// grid2单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void gd2celldbclick_gridxdbclick(object sender, EventArgs e)
        {
            // The last column holds the assembly key and column 1 holds the primary key; the
            // cached object is used only to find its type, and a fresh copy is loaded by id below.
            int rowindex = ((CellContext)sender).CellRange.Start.Row;
            string assemblystr = grid2[rowindex, grid2.ColumnsCount - 1].Value.ToString();
            string valuePrimaryKey = (grid2[rowindex, 1]).Value.ToString();
            Hashtable mdhashx = (Hashtable)typehash[assemblystr];
            Object bom =  mdhashx[valuePrimaryKey];
            CostWebBrowser ctlx;
            MenuItemcfg micfg = new MenuItemcfg();
            micfg.assembly = assemblystr;
            // Moves up at most one level: for B : A : Object the type becomes A, while A : Object
            // stays A.
            System.Type type = bom.GetType();
            string parentname = type.BaseType.Name;
            if (parentname != "Object")
            {
                type = type.BaseType;
            }
           
            // The chosen type's namespace becomes modelassembly, and getItemText then fills in
            // micfg, including the itemname used by btnRaise.
            micfg.modelassembly = type.Namespace;
            UtilityMenuCfg.getItemText(micfg);
            ctlx =(CostWebBrowser)ContentCtr.getWebContentCtl(micfg,false);
            ctlx.Idobj = valuePrimaryKey;
            // int.Parse throws FormatException when column 1 is not integer text.
            IActionTemplate iact = DBFactory.CreateAction();
            temphash.Clear();
            bom = iact.Load(type, int.Parse(valuePrimaryKey));
            temphash.Add(valuePrimaryKey, bom);
            ctlx.Iact = iact;
            ctlx.objhash = temphash;
            // controlfrm and IsSelectNew are set before btnRaise, which reads them; afterwards
            // this form reloads through Frm_Load with null arguments.
            UtilityFaceForm.controlfrm = ctlx;
            UtilityFaceForm.IsSelectNew = true;
            UtilityFaceForm.btnRaise(micfg.itemname);
            btnupdate_Click(null, null);
        }

        /// <summary>
        /// The header's comparer comes from CompareFactory, and sorting by this column passes
        /// through grid1_SortingRangeRows, which sets its direction.
        /// </summary>
        protected SourceGrid.Cells.ColumnHeader CreateHeader(string headname)
        {
            SourceGrid.Cells.ColumnHeader columntitle;
            columntitle = new SourceGrid.Cells.ColumnHeader(headname);
            columntitle.SortComparer = CompareFactory.GridxCompare();
            return columntitle;
        }

       /// <summary>
       /// 设置单元格值和事件
       /// </summary>
       /// <param name="gridx"></param>
       /// <param name="row"></param>
       /// <param name="col"></param>
       /// <param name="value"></param>
       /// <param name="editbase"></param>
        protected void SetGridCellValue(Grid gridx, int row, int col, object value, EditorBase editbase) { 
           // The editor-less overload below does the same without an editor. Routing is by the
           // Name string, so any grid not named "grid1", grid2 included, gets the grid2
           // controller.
           if(editbase!=null)
                gridx[row, col] = new SourceGrid.Cells.Cell(value, editbase);
           else
                gridx[row, col] = new SourceGrid.Cells.Cell(value);
           gridx[row, col].View = viewNormal;
           if (gridx.Name == "grid1")
               gridx[row, col].AddController(gd1celldbclick);
           else
               gridx[row, col].AddController(gd2celldbclick);
        }

        /// <summary>
        /// Same as the overload above but never attaches an editor.
        /// </summary>
        protected void SetGridCellValue(Grid gridx, int row, int col, object value)
        {
            gridx[row, col] = new SourceGrid.Cells.Cell(value);
            gridx[row, col].View = viewNormal;
            if (gridx.Name == "grid1")
                gridx[row, col].AddController(gd1celldbclick);
            else
                gridx[row, col].AddController(gd2celldbclick);
        }

      /// <summary>
      /// 设置grid显示样式
      /// </summary>
      /// <param name="gridx"></param>
        protected void SetGridXStyle(Grid gridx) {
            // Switches the grid to column selection, replacing the designer's row mode, and hides
            // the selection border by setting its width to 0; only one selection at a time is
            // allowed.
            gridx.RowsCount = 1;
            gridx.FixedRows = 2;
            gridx.FixedColumns = 2;
            gridx.SelectionMode = GridSelectionMode.Column;
            RectangleBorder border = gridx.Selection.Border;
            border.SetWidth(0);
            gridx.Selection.Border = border;
            gridx.Selection.EnableMultiSelection = false;
        }

        /// <summary>
        /// 刷新按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnupdate_Click(object sender, EventArgs e)
        {
            // Also reached through the Alt+U menu item and at the end of the grid2 click handler;
            // all of them end up in the virtual Frm_Load.
            Frm_Load(sender, e);
        }

       /// <summary>
        /// 弹出查询框
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        protected void linklabsearch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            #region 弹出查询框
            // The base getFssV returns null, so ShowDialog works here only when a subclass
            // overrides getFssV.
            if(cdslist==null) cdslist=new ArrayList();
            FrmSingleSearchView frmsearch = getFssV();
            if (frmsearch.ShowDialog()==DialogResult.OK)
            {
                if (!(cdslist.Count > 0))//查询条件为空
                { 
                  searchtextlab.Text="全部";
                }
            }
            #endregion
        }

        /// <summary>
        /// 打印事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnprint_Click(object sender, EventArgs e)
        {
            #region 打印事件
            // The same queue instance is passed to the print-setting dialog and later to
            // Print_Grids.
            Queue queObjects = new Queue();
            StatPrintSetting spsx = new StatPrintSetting(queObjects, new Grid[] { grid1, grid2 });
            if(spsx.ShowDialog()==DialogResult.OK)
            { 
               GridPrint ggpx=new GridPrint(null,null);
               ggpx.Print_Grids(queObjects,findPanel(this.Parent), this);

            }
            #endregion
        }

        /// <summary>
        /// Overridable hooks; their base versions do nothing or return null.
        /// </summary>
        protected virtual void addTotleRowEvent(object sender, EventArgs e){}

        protected virtual FrmSingleSearchView getFssV()
        {
            return null;
        }

        protected virtual void gd1celldbclick_grid1clck(object sender, EventArgs e){}

        protected virtual void Frm_Load(object sender, EventArgs e)
        {}

        private void checkstretch_CheckedChanged(object sender, EventArgs e)
        {
            // Both grids always get the same stretch setting, and AutoSizeCells re-measures each
            // grid after the change.
            grid1.AutoStretchColumnsToFitWidth = checkstretch.Checked;
            grid1.AutoSizeCells();
            grid2.AutoStretchColumnsToFitWidth = checkstretch.Checked;
            grid2.AutoSizeCells();
        }

        private void btncvs_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();                
                if (fbd.ShowDialog() == DialogResult.OK) {
                    string folderName = fbd.SelectedPath;
                    // The file name is grid1's [0,0] text plus burndatename() plus the extension;
                    // a null cell value throws here, and the catch below shows that error.
                    string firstGridName = grid1[0, 0].Value.ToString();
                     folderName=Path.Combine(folderName,firstGridName+UtilityFileOpt.burndatename()+ ".csv");
                        // Uses Encoding.Default, the system ANSI code page, and writes grid1's
                        // rows followed by grid2's into one file.
                        using (StreamWriter stream = new StreamWriter(folderName, false, Encoding.Default))
                        {
                            SourceGrid.Exporter.CSV csv = new SourceGrid.Exporter.CSV();
                            csv.Export(stream, new GridVirtual[] { grid1, grid2 });
                            stream.Close();
                        }
                    
                }
                // Runs whether or not the user picked a folder.
                OrigingPnl();
            }
            catch (Exception ex)
            {
                ErrorDialog.Show(this, ex, "CSV Export Error");
            }
        }
        /// <summary>
        /// Resets the message on the parent's CostPanel after an export.
        /// </summary>
        private void OrigingPnl()
        { 
                findPanel(Parent).SetMsg(true, "信息版");
        }

        private void btnhtml_Click(object sender, EventArgs e)
        {
            try
            {
                ShellFolderBrowser fbd = new ShellFolderBrowser();
                // Lets the user type a path in the edit box, and only file-system folders can be
                // returned.
                fbd.BrowseFlags = BrowseFlags.BIF_EDITBOX | BrowseFlags.BIF_USENEWUI | BrowseFlags.BIF_NEWDIALOGSTYLE | BrowseFlags.BIF_RETURNONLYFSDIRS;
                if(fbd.ShowDialog())
                {
                    string folderName = fbd.FolderPath;
                    string firstGridName = grid1[0, 0].Value.ToString();
                    folderName = Path.Combine(folderName, firstGridName + UtilityFileOpt.burndatename() + ".htm");
                    // FileMode.Create overwrites an existing file of the same name.
                    using (FileStream stream = new FileStream(folderName, FileMode.Create, FileAccess.Write))
                    {
                        SourceGrid.Exporter.HTML html = new SourceGrid.Exporter.HTML(SourceGrid.Exporter.ExportHTMLMode.All, Path.GetTempPath(), "", stream);
                        html.Export(new GridVirtual[] { grid1, grid2 });
                        stream.Close();
                    }
                }
                OrigingPnl();
            }
            catch (Exception ex)
            {
                ErrorDialog.Show(this, ex, "HTML Export Error");
            }
        }

        private void btnimage_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog fbd = new FolderBrowserDialog();
                
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    string folderName = fbd.SelectedPath;
                    string firstGridName = grid1[0, 0].Value.ToString();
                    folderName = Path.Combine(folderName, firstGridName + UtilityFileOpt.burndatename() + ".bmp");
                    // Renders the complete range of both grids into one bitmap, which the using
                    // block disposes after saving.
                    using (Bitmap image = new SourceGrid.Exporter.Image().Export(new GridVirtual[] { grid1, grid2 }, 
                         new Range[] { grid1.CompleteRange, grid2.CompleteRange}))
                    {
                        image.Save(folderName);
                    }                   
                }
                OrigingPnl();
            }
            catch (Exception ex)
            {
                ErrorDialog.Show(this, ex, "BITMAP Export Error");
            }
        }

        private void FrmGridTwo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyValue == (int)Keys.Enter)
            {
                SourceGrid.Position pos = this.grid2.Selection.ActivePosition;
            }
        }

        /// <summary>
        /// The designer wires the link to this handler; its body matches linklabsearch_LinkClicked.
        /// </summary>
        private void linklabsearch_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            #region 弹出查询框
            if (cdslist == null) cdslist = new ArrayList();
            FrmSingleSearchView frmsearch = getFssV();
            if (frmsearch.ShowDialog() == DialogResult.OK)
            {
                if (!(cdslist.Count > 0))//查询条件为空
                {
                    searchtextlab.Text = "全部";
                }
            }
            #endregion
        }
    }
}
