/*
 * Renders one grid, or a queue of grids one after another, as bordered tables inside a print
 * preview that temporarily takes the place of the calling form in its parent container. Print_Grid
 * or Print_Grids swaps the preview in, computes each visible column's share of the grid's total
 * column width, picks the paper orientation and wires the document's print events. Each PrintPage
 * event then lays out rows starting at CurrentRow until the page is full, and carries PageNo and
 * CurrentRow over to the next event. Every page opens with the grid title and header row and
 * closes with a page-number footer and a line of bottom text. Closing the preview makes the listed
 * columns visible again, rebuilds each grid's total row and puts the original form back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using SourceGrid;
using Cost.Utility;
using System.Drawing.Printing;
namespace Cost.BLL
{
    /// <summary>
    /// One instance serves one preview session: the print handlers are attached in Print_Grid or
    /// Print_Grids and detached only when the preview closes, so calling either method again before
    /// that attaches them a second time.
    /// </summary>
    public class GridPrint
    {
        /// <summary>
        /// Created in PrintDoc_BeginPrint, so both are null until a print or preview run has
        /// started; getStrFormat hands them out.
        /// </summary>
        private System.Drawing.StringFormat StrCenterFormat;//水平，垂直对齐方式
        private System.Drawing.StringFormat StrLeftFormat;
        private Form _frm;//打印预览窗体
        private Panel _pnl;//打印容器
        /// <summary>
        /// Assigned, not accumulated, to the data-row count of the grid that has just finished in
        /// multi-grid mode; DrawFooter adds it to the per-page row count before estimating the page
        /// total.
        /// </summary>
        private int _rowcount;//记录上一个GRID 打印的行数
        /// <summary>
        /// Data rows exclude title row 0 and header row 1, hence RowsCount - 2 per grid; DrawFooter
        /// divides this total to get the page count.
        /// </summary>
        private int _allrowcount;//要打印的GRID总行数
        private Grid _gridx;//要打印的GRID
        private bool multgrid;//标示是否为打印多个grid；
        /// <summary>
        /// Each item is an object[] of { Grid, IList of column indexes to make visible again, int[]
        /// of total-row column indexes }, read by position in queueGrid and ppvw_FormCloseds.
        /// </summary>
        private Queue _queue;
        /// <summary>
        /// Holds the count of visible columns set by gridxwidth; both PrintPage
        /// handlers divide the usable width by it.
        /// </summary>
        private int visiblecolcount;
        /// <summary>
        /// Sum of all column widths, hidden ones included; PageSetting switches to landscape when
        /// it exceeds 727.
        /// </summary>
        private int allcolwidth;//记录打印页面宽度
        /// <summary>
        /// Maps each visible column index to its width divided by allcolwidth; hidden columns have
        /// no key, so Hashtable lookups for them return null.
        /// </summary>
        private Hashtable colwidthhash;
        /// <summary>
        /// One document for the instance's lifetime; its handlers are added by each Print_ call and
        /// removed by the matching close handler.
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();
        private PrintPreviewDialog ppvw;
        /// <summary>
        /// Grids already taken from the queue, kept so ppvw_FormCloseds can restore every printed
        /// grid.
        /// </summary>
        private IList dequeuelist = new ArrayList();
        /// <summary>
        /// Must be in ascending order: SetLastRow widens each entry's cell up to the next entry.
        /// </summary>
        private int[] _totlecol;//绘制底部合计行的列数下标；
        #region//定义打印页码变量
        /// <summary>
        /// Incremented at each page break and printed in the footer.
        /// </summary>
        private int PageNo;// Keeps track of the pageNo that is currently printing;
        /// <summary>
        /// Starts at 2, the first data row, and is set back to 2 whenever a new grid is dequeued.
        /// </summary>
        private int CurrentRow; //Keeps track of the PrintPage method needs to start printing from in case there are more pages.
        /// <summary>
        /// An empty string means not yet computed; BeginPrint resets it and the first DrawFooter
        /// call of a run fills it, so the total stays fixed for the rest of that run.
        /// </summary>
        private string PageCount;
        /// <summary>
        /// Column indexes made visible again when the preview closes; in multi-grid mode queueGrid
        /// replaces it with the list of the grid being printed.
        /// </summary>
        private IList _colList;
        #endregion
        /// <summary>
        /// colList and totlecol describe the single grid given to Print_Grid; Print_Grids takes
        /// both values per grid from its queue items instead.
        /// </summary>
        public GridPrint(IList colList, int[] totlecol)
        {
            _colList = colList;
            _totlecol = totlecol;

        }
        /// <summary>
        /// 1.remove the container froms
        /// 2.put the preview window into the panel 
        /// </summary>
        /// <param name="gridx"></param>
        /// <param name="pnl"></param>
        /// <param name="frm"></param>
        public void Print_Grid(Grid gridx, Panel pnl,Form frm)
        {           
            // A new preview is created for each call and shown borderless and docked, filling the
            // container the form occupied.
            this.ppvw= new PrintPreviewDialog();
            //remove the container from
            Control frmparent = frm.Parent;
            // frm must already have a parent, because frmparent.Controls is used directly; the
            // form is detached and the parent emptied so the preview fills it alone, and _frm
            // keeps the form for the close handler.
            frm.Parent = null;
            frmparent.Controls.Clear();

            ppvw.Dock = DockStyle.Fill;

            // TopLevel must be false before Parent is set, since a top-level form cannot be placed
            // inside another control.
            ppvw.FormBorderStyle = FormBorderStyle.None; 
            ppvw.TopLevel = false;
            ppvw.Show();
            ppvw.Parent = frmparent;
            // The close handler later uses the panel's parent to find where to restore the form,
            // and restores nothing if the panel has no parent by then.
            pnl.Parent = frmparent;

            this._frm = frm;
            _pnl = pnl;
            this._gridx = gridx;//将页到gridx赋值给全局变畿
            //handle when this print form closed 
            ppvw.FormClosed += new FormClosedEventHandler(ppvw_FormClosed);
            //记录打印grid 列宽
            gridxwidth();

            // gridxwidth must run before PageSetting, which reads allcolwidth to decide on
            // landscape.
            PageSetting(ppvw);
            // For example, a grid of 52 rows gives 50 data rows.
            _allrowcount = _gridx.RowsCount - 2;
            //准备打印
            PageNo = 1;
            // Every page event resumes at CurrentRow, and row 2 is the first data row.
            CurrentRow = 2;

            ppvw.Document = printDoc;
            printDoc.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
            printDoc.PrintPage += new PrintPageEventHandler(PrintDoc_PrintPage);
        }

        /// <summary>
        /// 打印多个grid
        /// </summary>
        /// <param name="gridxs"></param>
        /// <param name="pnl"></param>
        /// <param name="frm"></param>
        public void Print_Grids(Queue gridxs, Panel pnl,Form frm)
        {
            // Makes MyPrintMethod go on with the next queued grid instead of ending the document
            // when a grid is finished.
            multgrid = true;
            _queue = gridxs;
            // Same preview swap as in Print_Grid.
            this.ppvw = new PrintPreviewDialog();
            Control frmparent = frm.Parent;
            frm.Parent = null;
            frmparent.Controls.Clear();


            ppvw.Dock = DockStyle.Fill;
            ppvw.FormBorderStyle = FormBorderStyle.None;
            ppvw.TopLevel = false;
            ppvw.Show();
            ppvw.Parent = frmparent;
            pnl.Parent = frmparent;

            
            _frm = frm;
            _pnl = pnl;
            // Moves the first queued grid into _gridx and _colList before gridxwidth reads them.
            queueGrid();
            //handle when this print form closed 
            ppvw.FormClosed += new FormClosedEventHandler(ppvw_FormCloseds);
            //记录打印grid 列宽
            gridxwidth();

            PageSetting(ppvw);

            //记录打印总行数；
            _allrowcount = _gridx.RowsCount - 2;
            foreach (object obj in _queue)
            {
                // Adds RowsCount - 2 for each grid still left in the queue, after the first grid's.
                object[] arry = obj as object[];
                _allrowcount += (arry[0] as Grid).RowsCount - 2;
            }
            //准备打印
            PageNo = 1;
            CurrentRow = 2;

            ppvw.Document = printDoc;
            printDoc.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
            printDoc.PrintPage += new PrintPageEventHandler(PrintDoc_PrintPages);
        }

        /// <summary>
        /// Undoes Print_Grid. It detaches the same handler methods (delegate removal matches target
        /// and method), makes the listed columns visible again and rebuilds the total row. It then
        /// returns the form and panel to the container the panel currently sits in.
        /// </summary>
        private void ppvw_FormClosed(object sender, FormClosedEventArgs e)
        {
            printDoc.BeginPrint -= new PrintEventHandler(PrintDoc_BeginPrint);
            printDoc.PrintPage -= new PrintPageEventHandler(PrintDoc_PrintPage);

            foreach (int i in _colList)
            {
                _gridx.Columns[i].Visible = true;
            }
            SetLastRow(_gridx, _totlecol);
            Control ctl = sender as Control;

            Control parent = _pnl.Parent;

            if (parent != null)
            {
                parent.Controls.Clear();
                _frm.Parent = parent;
                _pnl.Parent = parent;
                _frm.Show();
            }
        }
        //多个grid form closed 事件，
        private void ppvw_FormCloseds(object sender, FormClosedEventArgs e)
        {
            // Performs the same restoration as ppvw_FormClosed for every grid taken from the
            // queue, each with its own column list and total-column array; AutoSizeCells then
            // recalculates cell sizes after the spans have changed.
            printDoc.BeginPrint -= new PrintEventHandler(PrintDoc_BeginPrint);
            printDoc.PrintPage -= new PrintPageEventHandler(PrintDoc_PrintPages);
            foreach (object[] arr in dequeuelist)
            {
                Grid g = arr[0] as Grid;
                IList col = arr[1] as IList;
                int[] x = arr[2] as int[];
                foreach (int i in col)
                {
                    g.Columns[i].Visible = true;
                }
                SetLastRow(g, x);

                g.AutoSizeCells();
                g.Update();
            }

            Control ctl = sender as Control;

            
            Control parent = _pnl.Parent;
            

            if (parent != null)
            {
                parent.Controls.Clear();
                _frm.Parent = parent;
                _pnl.Parent = parent;
                _frm.Show();
            }
        }
        /// <summary>
        /// 绘制grid合计行；
        /// </summary>
        /// <param name="gridx"></param>
        /// <param name="totlecol"></param>
        private void SetLastRow(Grid gridx, int[] totlecol)
        {
            // Rebuilds the bottom total row: every cell outside totlecol is cleared, and each
            // total column is widened to reach the next total column or the end of the grid.
            // Example: with 8 columns and totlecol {0, 5, 6}, the spans become 5, 1 and 2.
            int cc = gridx.ColumnsCount;
            int rl = gridx.RowsCount - 1;
            // Cell (last row, 0) must hold a value; a grid whose last row does not start with "合计"
            // is left unchanged.
            if (gridx[rl, 0].Value.ToString() != "合计") return;
            for (int j = 0; j < cc; j++)
            {
                // The span is read before the cell may be cleared, and j then skips the columns
                // that span covers, so each merged cell is visited once.
                int csp = gridx[rl, j].ColumnSpan;
                if (!this.isIntotleCol(totlecol, j))
                    gridx[rl, j] = null;
                j += csp - 1;
            }

            for (int i = 0; i < totlecol.Length; i++)
            {
                int x = 0;
                // The last total column spans to the end of the grid; a gap that is zero or
                // negative, as with unsorted input, leaves that span unchanged.
                if (i + 1 >= totlecol.Length)
                {
                    x = cc;
                }
                else
                {
                    x = totlecol[i + 1];
                }
                if ((x - totlecol[i]) > 0)
                {
                    gridx[rl, totlecol[i]].ColumnSpan = x - totlecol[i];
                }
            }
        }

        /// <summary>
        /// 判断列是否有合计项
        /// </summary>
        /// <param name="totlecol"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool isIntotleCol(int[] totlecol, int col)
        {
            // Linear search; an empty array makes every column a non-total column.
            for (int i = 0; i < totlecol.Length; i++)
            {
                if (totlecol[i] == col) return true;
            }
            return false;
        }
        /// <summary>
        /// 设置打印纸张；
        /// </summary>
        /// <param name="ppvw"></param>
        private void PageSetting(PrintPreviewDialog ppvw)
        {
            // The dialog is never shown. Once Document is set, its PageSettings are the document's
            // default page settings, so these margins (in hundredths of an inch) apply to every
            // printed page.
            PageSetupDialog dlgSetup = new PageSetupDialog();
            dlgSetup.Document = printDoc;
            dlgSetup.PageSettings.Margins.Left = 50;
            dlgSetup.PageSettings.Margins.Right = 50;
            dlgSetup.PageSettings.Margins.Top = 50;
            dlgSetup.PageSettings.Margins.Bottom = 50;
            // The orientation is decided once per Print_ call, from the first grid's total column
            // width.
            if (allcolwidth > 727)
            {
                dlgSetup.PageSettings.Landscape = true;
            }
            int width = dlgSetup.PageSettings.PaperSize.Width;
            int height = dlgSetup.PageSettings.PaperSize.Height;
            string name = dlgSetup.PageSettings.PaperSize.PaperName;
        }
        /// <summary>
        /// 设置打印格式；
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            // Both formats centre text vertically and end overlong text with an ellipsis; they
            // differ only in horizontal alignment.
            this.StrCenterFormat = new System.Drawing.StringFormat();
            this.StrCenterFormat.Alignment = StringAlignment.Center;
            this.StrCenterFormat.LineAlignment = StringAlignment.Center;
            this.StrCenterFormat.Trimming = StringTrimming.EllipsisCharacter;
            this.StrLeftFormat = new System.Drawing.StringFormat();
            this.StrLeftFormat.Alignment = StringAlignment.Near;
            this.StrLeftFormat.LineAlignment = StringAlignment.Center;
            this.StrLeftFormat.Trimming = StringTrimming.EllipsisCharacter;
            // Cleared so that DrawFooter recomputes the page total in each print or preview run.
            this.PageCount = "";
            // Each run, such as printing from the preview after it has drawn its pages, starts at
            // the first page and, with several grids, at the first grid again.
            PageNo = 1;
            CurrentRow = 2;
            if (multgrid)
            {
                foreach (object obj in _queue.ToArray()) dequeuelist.Add(obj);
                _queue.Clear();
                foreach (object obj in dequeuelist) _queue.Enqueue(obj);
                dequeuelist.Clear();
                _rowcount = 0;
                queueGrid();
                gridxwidth();
            }
        }

        /// <summary>
        /// 打印页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
        {

            // Single-grid page: one MyPrintMethod call draws the whole page and sets HasMorePages,
            // so its return value is not needed here.
            int margTop = e.MarginBounds.Top;
            int margLeft = e.MarginBounds.Left;
            int pageusewidth = e.MarginBounds.Width;  //每一页打印使用的宽度(即页面的打印可用宽)
            // Integer division by the visible column count; a grid with no visible column makes
            // this throw DivideByZeroException.
            int avgcolumwidth = pageusewidth / visiblecolcount; //每一列被平均打印可用宽度
            int pageuseheight = e.MarginBounds.Height;  //每一页打印使用的高度(即页面的打印可用高)
            MyPrintMethod(margTop, margLeft, pageusewidth, avgcolumwidth, pageuseheight, e);  //打印
        }

        /// <summary>
        /// 多个gridx打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDoc_PrintPages(object sender, PrintPageEventArgs e)
        {
            int margTop = e.MarginBounds.Top;
            int margLeft = e.MarginBounds.Left;
            int pageusewidth = e.MarginBounds.Width;  //每一页打印使用的宽度(即页面的打印可用宽)
            int avgcolumwidth = pageusewidth / visiblecolcount; //每一列被平均打印可用宽度
            int pageuseheight = e.MarginBounds.Height;  //每一页打印使用的高度(即页面的打印可用高)
            int gridbottom=0;
            // Several grids can share one page. MyPrintMethod returns -1 once the page is
            // finished, whether full or at the end of the document. Otherwise it returns the y
            // position where a grid ended, and the next grid starts 30 units lower with its column
            // ratios recomputed.
            while (true)
            {
                gridbottom=MyPrintMethod(margTop, margLeft, pageusewidth, avgcolumwidth, pageuseheight, e);  //打印
                if (gridbottom == -1)
                {
                    return;
                }
                else
                {
                    margTop = gridbottom;
                    margTop += 30;//新起grid 的y坐标
                    gridxwidth();//当有新的grid打印时获取新的grid的列宽比列
                }

            }

        }

        /// <summary>
        /// 实际打印的方法
        /// </summary>
        /// <param name="margTop">上边层边距</param>
        /// <param name="margLeft">左边层边距</param>
        /// <param name="pageusewidth">整个页面可打印的宽度</param>
        /// <param name="avgcolumwidth">每一列平均的宽度</param>
        /// <param name="pageuseheight">打印使用的最大高度</param>
        /// <param name="e"></param>
        /// <returns></returns>
        private int MyPrintMethod(int margTop, int margLeft, int pageusewidth, int avgcolumwidth, int pageuseheight, PrintPageEventArgs e)
        {
            // Draws rows of _gridx from CurrentRow down the page. On the first visible row of each
            // call it draws the title and column header first, then handles the same row index
            // again as data. It returns -1 after a page break or at the end of the document. In
            // multi-grid mode it returns the current y once a grid finishes and the next grid has
            // been dequeued.
            bool ifPrintTitle = true;  //是否打印标题
            int gridRows = _gridx.RowsCount;                   //表格总行数
            int gridTolecol = _gridx.ColumnsCount;             //表格总列数
            // Counts hidden rows of this grid, those of earlier pages included, and subtracts them
            // so sequence numbers stay consecutive: with rows 2, 3 and 5 visible and row 4 hidden,
            // the rows print as 1, 2 and 3.
            int numhidden = 0;
            for (int h = 2; h < CurrentRow; h++)
                if (!_gridx.Rows.IsRowVisible(h)) numhidden++;
            for (int i = CurrentRow; i < gridRows; i++)
            {
                if (!_gridx.Rows.IsRowVisible(i))
                {
                    numhidden++;
                    continue;
                }

                int eachrowheight = getRowHeight(i, pageusewidth, e);//获取每一行的高度               
                margLeft = e.MarginBounds.Left;
                // A row that would reach the bottom margin ends the page, and CurrentRow remembers
                // it so the next PrintPage event starts with it under a fresh title and header.
                if (margTop + eachrowheight >= pageuseheight + e.MarginBounds.Top) //已打印的高度+每一行的高度 >= 页面的打印高
                {
                    // i - 2 is the number of data rows before row i. DrawFooter uses it only at
                    // the first footer of a run; for example, a break at row 42 on page 1 gives 40
                    // rows per page.
                    DrawFooter(e, i - 2);//i-2为打印的记录数目
                    GrawFreeInfo(e,margTop);
                    PageNo += 1;
                    e.HasMorePages = true;
                    CurrentRow = i;
                    return -1;
                }


                #region 打印标题行
                if (ifPrintTitle)
                {
                    // The title box spans the full usable width, and its text comes from cell (0,
                    // 0).
                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle(margLeft, margTop, pageusewidth, eachrowheight));
                    string printtitle = _gridx[0, 0].Value.ToString();
                    float titlewidth = e.Graphics.MeasureString(printtitle, new Font(new FontFamily("tahoma"), 12, (FontStyle.Bold))).Width;
                    RectangleF titlerect = new RectangleF(margLeft + (pageusewidth - titlewidth) / 2, margTop, titlewidth, eachrowheight);
                    e.Graphics.DrawString(printtitle, new Font(new FontFamily("tahoma"), 12), Brushes.Black, titlerect, StrCenterFormat);
                    margTop += eachrowheight;  //表头行高加到高度
                    //打印列表头
                    eachrowheight = getRowHeight(1, pageusewidth, e);
                    for (int x = 0; x < gridTolecol; x++)
                    {
                        if (_gridx.Columns.IsColumnVisible(x))
                        {

                            // Column width is the usable width times the ratio, rounded to whole
                            // units by the "#" format; for example, 750 × 0.2 gives 150.
                            double rowwidht = double.Parse(colwidthhash[x].ToString());//得到一个比例的值
                            double newrowwidht = pageusewidth * rowwidht;//得到这一列在页面的宽度
                            int widthint = int.Parse(newrowwidht.ToString("#"));


                            string printstr;

                            if (x == 0)
                            {
                                // The header of column 0 is always the fixed "序号" text, whatever
                                // row 1 holds there.
                                printstr = "序号";
                            }
                            else
                            {
                                object obj = _gridx[1, x].Value;
                                if (obj == null)
                                {
                                    printstr = "";
                                }
                                else
                                {
                                    printstr = _gridx[1, x].Value.ToString();
                                }
                            }
                            // The last visible column stretches to the right margin, taking up
                            // rounding leftovers and the width share of hidden columns.
                            if (isLastCol(x, gridTolecol)) widthint = pageusewidth - margLeft + e.MarginBounds.Left;
                            Rectangle recttitle = new Rectangle(margLeft, margTop, widthint, eachrowheight);
                            e.Graphics.DrawRectangle(Pens.Black, recttitle);
                            e.Graphics.DrawString(printstr, new Font(new FontFamily("tahoma"), 12), Brushes.Black, recttitle, StrCenterFormat);
                            margLeft += widthint;//绘制下一列到headline 上的x坐标
                        }
                    }
                    margTop += eachrowheight;  //表列标题
                    // Stepping back makes the loop revisit row i as a data row with ifPrintTitle
                    // now false, after checking again that the row still fits.
                    i--;
                    ifPrintTitle = false;
                }
                #endregion
                else
                {
                    for (int j = 0; j < gridTolecol; j++)
                    {
                        if (_gridx.Columns.IsColumnVisible(j))
                        {

                            // A merged cell's border covers the widths of all spanned columns that
                            // have a ratio; hidden spanned columns add nothing.
                            int cloums = _gridx[i, j].ColumnSpan;
                            int widthlong = 0;
                            int rectwidth = 0;
                            string printstr = "";

                            object objstr = _gridx[i, j].Value;
                            StringFormat fmt = this.getStrFormat("center");//CenterFormatapplied for normal values
                            if (cloums > 1)
                            {
                                for (int c = 0; c < cloums; c++)
                                {
                                    object obj = colwidthhash[j + c];
                                    if (obj != null)
                                    {
                                        double rowwidht = double.Parse(obj.ToString());//得到一个比例的值
                                        double newrowwidht = pageusewidth * rowwidht;//得到这一列在页面的宽度
                                        int widthint = int.Parse(newrowwidht.ToString("#"));//页面宽
                                        widthlong += widthint;
                                        // The text is laid out only in the first column's width,
                                        // except in a merged "合计" cell, where the text rectangle's
                                        // width stays 0.
                                        if (c == 0 && (objstr == null || objstr.ToString() != "合计"))
                                            rectwidth = widthlong;
                                    }
                                }
                            }
                            else
                            {
                                double rowwidht = double.Parse(colwidthhash[j].ToString());//得到一个比例的值
                                double newrowwidht = pageusewidth * rowwidht;//得到这一列在页面的宽度
                                int widthint = int.Parse(newrowwidht.ToString("#"));
                                widthlong = widthint;
                                rectwidth = widthint;
                            }

                            // Text choice mirrors getRowHeight so the measured height fits the
                            // drawn text: "合计" is left-aligned, column 0 shows the running number
                            // i - 1 - numhidden, and null values print empty.
                            if (objstr != null && objstr.ToString() == "合计")
                            {
                                printstr = "合计";
                                fmt = this.getStrFormat("left");//LeftFormat applied to strings
                            }
                            else if (i == 1 && j == 0)
                            {
                                printstr = "序号";
                            }
                            else if (j == 0)
                            {
                                printstr = (i - 1 - numhidden).ToString();
                            }
                            else if (objstr == null)
                            {
                                printstr = "";
                            }
                            else
                            {
                                printstr = _gridx[i, j].Value.ToString();
                            }

                            // Skips the columns covered by this cell's span, so isLastCol is
                            // checked against the last covered column.
                            j += cloums - 1;

                            if (this.isLastCol(j, gridTolecol)) widthlong = pageusewidth - margLeft + e.MarginBounds.Left;
                            Rectangle rect = new Rectangle(margLeft, margTop, widthlong, eachrowheight);
                            e.Graphics.DrawRectangle(Pens.Black, rect);
                            Rectangle rectf = new Rectangle(margLeft, margTop, rectwidth, eachrowheight);
                            e.Graphics.DrawString(printstr, new Font(new FontFamily("tahoma"), 12), Brushes.Black, rectf, fmt);
                            margLeft += widthlong;//绘制下一列到
                        }
                    }
                    // Moves y down by the height measured for this row.
                    margTop += eachrowheight;
                }
            }
            // Reached only after every remaining row of the current grid has been drawn on this
            // page.
            if (multgrid)
            {
                if (_queue.Count > 0)
                {
                    // Records the finished grid's data rows for DrawFooter, switches to the next
                    // grid starting at row 2 and returns the y position so PrintDoc_PrintPages
                    // continues on the same page.
                    _rowcount = _gridx.RowsCount - 2;
                    queueGrid();
                    CurrentRow = 2;
                    return margTop;
                }
                else
                {
                    // Last grid finished: the footer and bottom text close the page, and
                    // HasMorePages false ends the document.
                    DrawFooter(e,_gridx.RowsCount);
                    GrawFreeInfo(e, margTop);
                    e.HasMorePages = false;
                    return -1;
                }
            }
            else
            {
                DrawFooter(e,_gridx.RowsCount);
                GrawFreeInfo(e, margTop);
                e.HasMorePages = false;
                return -1;
            }
        }
        /// <summary>
        /// 出队
        /// </summary>
        private void queueGrid()
        {
            // Does nothing on an empty queue and leaves _gridx as it is. Each dequeued item is
            // also kept in dequeuelist; its total-column array is read only when the preview
            // closes.
            if (_queue.Count > 0)
            {
                object[] objxa = _queue.Dequeue() as object[];
                dequeuelist.Add(objxa);
                _gridx = objxa[0] as Grid;
                _colList = objxa[1] as IList;
            }
        }
        /// <summary>
        /// 绘制左下角，右下角
        /// </summary>
        /// <param name="e"></param>
        private void GrawFreeInfo(PrintPageEventArgs e,int margtop)
        {
            // Draws one line of small text one text height below margtop, just under the last
            // drawn row. The project name goes at the left margin when UtilityPrint.printpjname is
            // set, and the fixed text is right-aligned to the right margin. Both are laid out in a
            // box the size of the fixed text.
            string leftstr = "样例台 工程项目成本管理 样例网 www.sample.example "; ;
            string rightstr = UtilityMainFrm.PjName.Text;
            Font fnt = new Font(new FontFamily("tahoma"), 8);
            SizeF sizeleft = e.Graphics.MeasureString(leftstr, fnt);
            e.Graphics.MeasureString(rightstr, fnt);
            if(UtilityPrint.printpjname)
            e.Graphics.DrawString(UtilityMainFrm.PjName.Text, fnt, Brushes.Black, new RectangleF(new PointF(e.MarginBounds.Left, margtop+ sizeleft.Height),sizeleft));              
            e.Graphics.DrawString(leftstr, fnt, Brushes.Black, new RectangleF(new PointF(e.MarginBounds.Right - sizeleft.Width, margtop + sizeleft.Height),sizeleft));
        }
        /// <summary>
        /// 执行多次查询操作 判断某一列是否是最后一列
        /// </summary>
        /// <param name="col">代表是第几列</param>
        /// <param name="colCount">总列数</param>
        /// <returns></returns>
        private bool isLastCol(int col, int colCount)
        {
            // True when col is the last index or every column after it is hidden; for example,
            // with 6 columns and columns 4 and 5 hidden, column 3 counts as last.
            if (colCount - 1 == col)
                return true;
            if (col < colCount - 1)
            {
                int n = colCount - 1 - col;
                for (int i = 0; i < n; i++)
                {
                    if (_gridx.Columns.IsColumnVisible(col + (i + 1)))
                        return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 获取每一行的高度
        /// </summary>
        /// <param name="rowindex"></param>
        /// <param name="pageusewidth"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private int getRowHeight(int rowindex, int pageusewidth, PrintPageEventArgs e)
        {
            // Starts from the grid's own row height plus 6 and raises it to the tallest wrapped
            // text of any visible cell, measured in 12-point tahoma within the cell's printed
            // width; the result is rounded to whole units.
            int rowcount = _gridx.RowsCount;
            int colcount = _gridx.ColumnsCount;
            int eachrowwidth = 0;

            int margLeft = e.MarginBounds.Left;
            float eachrowheight = _gridx.Rows[rowindex].Height + 6;//每一行高度
            for (int i = 0; i < colcount; i++)
            {
                if (_gridx.Columns.IsColumnVisible(i))
                {
                    int colspan = _gridx[rowindex, i].ColumnSpan;
                    if (colspan > 1)
                    {
                        eachrowwidth = 0;
                        for (int n = 0; n < colspan; n++)
                        {
                            object obj = colwidthhash[i + n];
                            if (obj != null)
                            {
                                double wihtradio = double.Parse(obj.ToString());//得到一个比例的值
                                eachrowwidth += int.Parse((pageusewidth * wihtradio).ToString("#"));
                            }
                        }
                    }
                    else
                    {
                        double wihtradio = double.Parse(colwidthhash[i].ToString());//得到一个比例的值
                        eachrowwidth = int.Parse((pageusewidth * wihtradio).ToString("#"));
                    }

                    object objx = _gridx[rowindex, i].Value;
                    string printstr = "";
                    if (objx != null && objx.ToString() == "合计")
                    {
                        printstr = "合计";
                    }
                    else if (rowindex == 1 && i == 0)
                    {
                        printstr = "序号";
                    }
                    else if (i == 0)
                    {
                        printstr = (rowindex - 1).ToString();
                    }
                    else if (objx == null)
                    {
                        printstr = "";
                    }
                    else
                    {
                        printstr = _gridx[rowindex, i].Value.ToString();
                    }


                    // The final grid column, when visible, is measured against the width left up
                    // to the right margin.
                    if (i == colcount - 1)
                        eachrowwidth = pageusewidth - margLeft + e.MarginBounds.Left;
                    float textheight = e.Graphics.MeasureString(printstr, new Font(new FontFamily("tahoma"), 12), eachrowwidth).Height;
                    if (textheight > eachrowheight) eachrowheight = textheight;
                    margLeft += eachrowwidth;
                }
            }
            return int.Parse(eachrowheight.ToString("#"));
        }

        /// <summary>
        /// 格式化对齐方式
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        private System.Drawing.StringFormat getStrFormat(string fmt)
        {
            // Any value other than "left" gets the centred format.
            switch (fmt)
            {
                case "left":
                    return StrLeftFormat;

                default:
                    return StrCenterFormat;
            }
        }

        //自定义页脚
        private void DrawFooter(PrintPageEventArgs e, int RowsPerPage)
        {

            // Estimates the page total once per run as ceil(total data rows / rows per page). For
            // example, 95 rows with 40 on page 1 give 3. For a single page the caller passes
            // RowsCount, so 10 data rows in a 12-row grid give 1.
            double MyCount = _allrowcount;//总记录数
            RowsPerPage += _rowcount;
            if (PageCount == "")
                PageCount = Math.Ceiling(MyCount / RowsPerPage).ToString();

            // The page text is centred horizontally and placed 26 units below the bottom margin.
            string pagerstr = " 第 " + PageNo.ToString() + " 页,共 " + PageCount + " 页";
            e.Graphics.DrawString(pagerstr, new Font(new System.Drawing.FontFamily("tahoma"),
                                                  12), System.Drawing.Brushes.Black,
                                      e.MarginBounds.Left + (e.MarginBounds.Width - e.Graphics.MeasureString(pagerstr, new System.Drawing.Font(new System.Drawing.FontFamily("tahoma"),
                                                  12), e.MarginBounds.Width).Width) / 2, e.MarginBounds.Top +
                                                     e.MarginBounds.Height + 26);


        }
        //每一列宽度除以总列宽 以获取各列的比例
        private void gridxwidth()
        {

            // Recomputes the ratios for the current _gridx, reading widths through row 1's cells,
            // so the grid needs a header row. Because allcolwidth includes hidden columns, the
            // visible ratios sum to less than 1 when columns are hidden. For example, widths 100,
            // 300 and 100 with the middle column hidden give 0.2 and 0.2, or 150 each on a
            // 750-wide page, before the last column stretches to 600.
            colwidthhash = new Hashtable();
            int[] wd = new int[] { 0, 0 };//记录每一列宽度，和可用列数
            int colcount = _gridx.ColumnsCount;


            for (int i = 0; i < colcount; i++)
            {

                //将每一列的列宽加起来
                wd[0] += _gridx[1, i].Column.Width;
                if (_gridx.Columns.IsColumnVisible(i))
                {
                    wd[1] += 1;//记录可见列数
                }

            }
            allcolwidth = wd[0];
            visiblecolcount = wd[1];
            for (int i = 0; i < colcount; i++)
            {
                if (_gridx.Columns.IsColumnVisible(i))
                {
                    int width = _gridx[1, i].Column.Width;
                    double fmtwd = double.Parse(width.ToString());
                    double radio = fmtwd / allcolwidth;
                    colwidthhash.Add(i, radio);
                }
            }

        }
        /// <summary>
        /// 执行多次查询操作 判断某一列是否允许出现在打印中；
        /// </summary>
        /// <param name="columnindex">代表是第几列</param>
        /// <returns></returns>
        private bool allowPrint(int columnindex)
        {
            // True when any entry of _colList has the same string form as columnindex, so boxed
            // ints and numeric strings both match.
            var query = from obj in _colList.Cast<object>()
                        where columnindex.ToString() == obj.ToString()
                        select obj;
            if (query.Count() > 0)
                return true;
            return false;
        }



    }
}
