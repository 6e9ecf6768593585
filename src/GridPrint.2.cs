using System;
using System.Collections.Generic;

namespace Cost.BLL
{
    using System.Windows.Forms;
    using SourceGrid;
    using System.Drawing.Printing;
    using System.Collections;
    using System.Drawing;
    using System.Linq;
    using Cost.Utility;

    //分页打印
    public class GridPrint
    {
        /// <summary>
        /// Created in PrintDoc_BeginPrint, so they stay null until the document starts rendering;
        /// getStrFormat hands out these shared instances.
        /// </summary>
        private StringFormat StrCenterFormat;
        private StringFormat StrLeftFormat;
        /// <summary>
        /// 打印类
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// 打印控件的form
        /// </summary>
        private Form _frm;
        /// <summary>
        /// 打印控件的panel
        /// </summary>
        private Panel _pnl;
        /// <summary>
        /// 打印控件
        /// </summary>
        private Grid _gridx = null;
        /// <summary>
        /// 记录总个数
        /// </summary>
        private int _allrowcount;
        /// <summary>
        /// 标记是否多表打印
        /// </summary>
        private bool multgrid=false;
        /// <summary>
        /// In multi-grid printing this holds the data-row count (RowsCount - 2) of the grid
        /// finished just before the switch; DrawFooter adds it to the rows per page.
        /// </summary>
        private int _rowcount = 0;
        /// <summary>
        /// 可见打印列的宽度
        /// </summary>
        private int visiblycolwidth;
        /// <summary>
        /// 打印表全列的宽度。
        /// </summary>
        private int allcolwidth;
        /// <summary>
        /// 存放每一列的宽，以及占总列的百分比
        /// </summary>
        private Hashtable colwidthhash;
        /// <summary>
        /// 打印预览
        /// </summary>
        private PrintPreviewDialog ppvw;

        /// <summary>
        /// Keeps every object[] taken off the queue, so closing the preview can restore columns and
        /// the total row of each printed grid.
        /// </summary>
        IList dequeuelist=new ArrayList();
        /// <summary>
        /// 统计，总计的列
        /// </summary>
        private int[] _totlecol;
        /// <summary>
        /// 当前页码
        /// </summary>
        private int PageNo;
        /// <summary>
        /// 当前处于第几条记录
        /// </summary>
        private int CurrentRow;
        /// <summary>
        /// 总页数
        /// </summary>
        private string PageCount;
        /// <summary>
        /// 打印的列的集合
        /// </summary>
        private IList _colList;
        /// <summary>
        /// 排队参与打印表
        /// </summary>
        private Queue _queue = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="colList">打印列的集合</param>
        /// <param name="totlecol">要统计的列的位置集合</param>
        public GridPrint(IList colList,int[] totlecol)
        {
            _colList = colList;
            _totlecol = totlecol;
        }
        /// <summary>
        /// 打印开始判断
        /// </summary>
        /// <param name="gridx">打印控件</param>
        /// <param name="pnl">打印控件父容器panel</param>
        /// <param name="frm">打印控件父容器</param>
        public void Print_Grid(Grid gridx, Panel pnl, Form frm)
        {
            //预览形式
            ppvw = new PrintPreviewDialog();
            // frm must have a parent. That parent is emptied and hosts the preview and pnl until
            // the preview closes, when frm and pnl are put back.
            Control par = frm.Parent;
            //frm脱离父容器，由预览窗口占用父容器
            frm.Parent = null;
            // Removes all of the parent's controls, not just frm; the close handler returns only
            // frm and pnl.
            par.Controls.Clear();
            ppvw.Dock = DockStyle.Fill;
            ppvw.FormBorderStyle = FormBorderStyle.None;
            // A form has to stop being top-level before a control can become its parent; WinForms
            // rejects it otherwise.
            ppvw.TopLevel = false;
            ppvw.Show();
            ppvw.Parent = par;
            pnl.Parent = par;

            _frm = frm;
            _pnl = pnl;
            _gridx = gridx;
            // Handlers are attached on each call and detached in the close handler. gridxwidth
            // below must run before PageSetting, which picks landscape from the allcolwidth it
            // fills.
            ppvw.FormClosed += new FormClosedEventHandler(ppvw_FormClosed);
            //计算百分比宽
            gridxwidth();
            //纸张设置
            PageSetting(ppvw);
            //默认减去标题与列头两行
            _allrowcount = _gridx.RowsCount - 2;
            //当前页默认为1
            PageNo = 1; 
            //当前页第一行，默认为2
            CurrentRow = 2;
            // _allrowcount leaves out row 0 (title) and row 1 (column headers): RowsCount 52 gives
            // 50, with hidden rows and a 合计 row still counted. Printing starts at CurrentRow 2,
            // the first data row.
            ppvw.Document =printDoc;
            printDoc.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
            printDoc.PrintPage += new PrintPageEventHandler(PrintDoc_PrintPage);          
        }
        /// <summary>
        /// 打印开始
        /// </summary>
        /// <param name="gridxs">包括控件,列的集合,统计总计的Queue队列</param>
        /// <param name="pnl">Panel容器</param>
        /// <param name="frm">Form容器</param>
        public void Print_Grids(Queue gridxs, Panel pnl, Form frm)
        {
            // Each queue item is object[] { Grid, IList of printable column indexes, int[] total
            // columns }. queueGrid makes the first item the current grid before widths are
            // computed.
            multgrid = true;
            _queue = gridxs;
            //预览形式
            ppvw = new PrintPreviewDialog();
            Control par = frm.Parent;
            //frm脱离父容器，由预览窗口占用父容器
            frm.Parent = null;
            par.Controls.Clear();
            ppvw.Dock = DockStyle.Fill;
            ppvw.FormBorderStyle = FormBorderStyle.None;
            ppvw.TopLevel = false;
            ppvw.Show();
            ppvw.Parent = par;
            pnl.Parent = par;

            _frm = frm;
            _pnl = pnl;
            //打印控件
            queueGrid();
           
            ppvw.FormClosed += new FormClosedEventHandler(ppvw_FormCloseds);

            //计算百分比宽
            gridxwidth();
            //纸张设置
            PageSetting(ppvw);
            //默认减去标题与列头两行
            foreach (object obj in _queue)
            {
                // Adds the data rows of the grids still queued, again without title and header
                // rows.
                object[] aa = obj as object[];
                Grid aax = aa[0] as Grid;
                _allrowcount += aax.RowsCount - 2;
            }

            //当前页默认为1
            PageNo = 1;
            //当前页第一行，默认为2,
            CurrentRow = 2;
            ppvw.Document = printDoc;
            printDoc.BeginPrint += new PrintEventHandler(PrintDoc_BeginPrint);
            printDoc.PrintPage += new PrintPageEventHandler(PrintDoc_PrintPages);
        }
        /// <summary>
        /// 打印预览窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ppvw_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Restores visibility of every column index in _colList; each element must unbox to
            // int. The 合计 row is then rebuilt, and frm and pnl go back to pnl's current parent.
            // Nothing is put back when pnl has no parent.
            printDoc.BeginPrint -= new PrintEventHandler(PrintDoc_BeginPrint);
            printDoc.PrintPage -= new PrintPageEventHandler(PrintDoc_PrintPage);
            foreach (int i in _colList)
            {
                ((ColumnInfo)_gridx.Columns[i]).Visible = true;
            }
            //最后一行 合计
            this.SetLastRow(_gridx, _totlecol);
            Control ppevent = (Control)sender;

            Control par = _pnl.Parent;
            if (par != null)
            {
                par.Controls.Clear();
                _frm.Parent = par;
                _pnl.Parent = par;
                _frm.Show();
            }
        }
        /// <summary>
        /// 多表打印预览关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ppvw_FormCloseds(object sender, FormClosedEventArgs e)
        {
            printDoc.BeginPrint -= new PrintEventHandler(PrintDoc_BeginPrint);
            printDoc.PrintPage -= new PrintPageEventHandler(PrintDoc_PrintPage);
            // Covers every grid dequeued during printing, each with the column list and total
            // columns from its own object[].
            foreach(object[] objs in dequeuelist)
            {
                Grid gridx = objs[0] as Grid;
                IList _colList = objs [1] as IList;
                int[] _totlecol = objs[2] as int[];
                foreach (int i in _colList)
                {
                    ((ColumnInfo)gridx.Columns[i]).Visible = true;
                }
                //最后一行 合计
                this.SetLastRow(gridx, _totlecol);
                gridx .AutoSizeCells();
                gridx.Update(); 
            }
            Control ppevent = (Control)sender;

            Control par = _pnl.Parent;
            if (par != null)
            {
                par.Controls.Clear();
                _frm.Parent = par;
                _pnl.Parent = par;
                _frm.Show();
            }
        }

        /// <summary>
        /// 设置标题等行的ＵＩ
        /// </summary>
        /// <param name="gridx">打印控件</param>
        /// <param name="totlecol">合计行的索引</param>
        private void SetLastRow(Grid gridx,int[] totlecol)
        {
            // Acts only when column 0 of the last row reads 合计, and a null value there throws.
            // Non-total cells in that row are cleared, skipping over existing spans. Each total
            // column then spans up to the next one or to the end. Example: with 6 columns and
            // totlecol {2, 4}, column 2 spans 2–3 and column 4 spans 4–5. totlecol must be
            // ascending, because a non-positive gap leaves the span as it was.
            int colnum = gridx.ColumnsCount;
            int lastrow = gridx.RowsCount - 1;
            if (gridx[lastrow, 0].Value.ToString()!= "合计")
                return;
            for (int i = 0; i < colnum; i++)
            {
                int aa = gridx[lastrow, i].ColumnSpan;
                if (!isIntotleCol(totlecol, i))
                    gridx[lastrow, i] = null;
                i = i + (aa - 1);
            }
            for (int i = 0; i < totlecol.Length; i++)
            {
                //定位到下一个统计列
                int indes = 0;
                if (i + 1 < totlecol.Length)
                    indes = totlecol[i + 1];
                else
                    indes = colnum;
                if (indes - totlecol[i] > 0)
                    gridx[lastrow, totlecol[i]].ColumnSpan = indes - totlecol[i];
            }
        }
        /// <summary>
        /// 是否是总计列
        /// </summary>
        /// <param name="totlecol"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        private bool isIntotleCol(int[] totlecol,int col)
        {
            for (int i = 0; i < totlecol.Length; i++)
            {
                if (totlecol[i] == col)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 页面设置
        /// </summary>
        /// <param name="ppvw"></param>
        private void PageSetting(PrintPreviewDialog ppvw)
        {
            // The dialog is never shown. Assigning Document makes its PageSettings the document's
            // default page settings, so these writes apply to printing. Margins are in hundredths
            // of an inch, so 50 is half an inch.
            PageSetupDialog pageSetupDialog1 = new PageSetupDialog();
            pageSetupDialog1.Document = printDoc;
            // 设置边距
            pageSetupDialog1.PageSettings.Margins.Left = 50;
            pageSetupDialog1.PageSettings.Margins.Right = 50;
            pageSetupDialog1.PageSettings.Margins.Top = 50;
            pageSetupDialog1.PageSettings.Margins.Bottom = 50;
            // Landscape is used when the summed width of all grid columns, hidden ones included,
            // exceeds 727.
            if(allcolwidth>727)
                pageSetupDialog1.PageSettings.Landscape = true;
            int wid = pageSetupDialog1.PageSettings.PaperSize.Width;
            int hid = pageSetupDialog1.PageSettings.PaperSize.Height;
            string paperName = pageSetupDialog1.PageSettings.PaperSize.PaperName;
        }
        /// <summary>
        /// 打印开始
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDoc_BeginPrint(object sender, PrintEventArgs e) 
        {
            StrCenterFormat = new StringFormat();
            StrCenterFormat.Alignment = StringAlignment.Center;
            StrCenterFormat.LineAlignment = StringAlignment.Center;
            StrCenterFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            StrLeftFormat = new StringFormat();
            StrLeftFormat.Alignment = StringAlignment.Near;
            StrLeftFormat.LineAlignment = StringAlignment.Center;
            StrLeftFormat.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // Emptied on each render, so the preview and a later real print both recompute the
            // page total on their first page.
            PageCount = "";
        }

        /// <summary>
        /// 单表打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            //打印边距
            //上边界
            int margTop = e.MarginBounds.Top;
            //左边界
            int margLeft = e.MarginBounds.Left;
            //可打印的区域宽
            int pageusewidth = e.MarginBounds.Width;
            //  每列平均宽度
            int avgcolumwidth = pageusewidth / visiblycolwidth;
            //可打印的区域高
            int pageuseheight = e.MarginBounds.Height;
            // The division above throws DivideByZeroException when no grid column is visible.
            MyPrintMethod(margTop, margLeft, pageusewidth, avgcolumwidth, pageuseheight, e);
        }

        /// <summary>
        /// 多表打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrintDoc_PrintPages(object sender, PrintPageEventArgs e)
        {
            //打印边距
            //上边界
            int margTop = e.MarginBounds.Top;
            //左边界
            int margLeft = e.MarginBounds.Left;
            //可打印的区域宽
            int pageusewidth = e.MarginBounds.Width;
            //  每列平均宽度
            int avgcolumwidth = pageusewidth / visiblycolwidth;
            //可打印的区域高
            int pageuseheight = e.MarginBounds.Height;
            // MyPrintMethod returns -1 once the page is finished. Otherwise it returns the y just
            // below a grid that ended while another was dequeued; that next grid is drawn 30 units
            // lower on the same page, with widths recomputed for it.
            int nexttop = 0;
            //一页可打印不完，循环打印
            while (true)
            {
                nexttop = MyPrintMethod(margTop, margLeft, pageusewidth, avgcolumwidth, pageuseheight, e);
                if (nexttop == -1)
                    break;
                else
                {
                    margTop = nexttop;
                    margTop += 30;
                  //计算百分比宽
                    gridxwidth();
                } ;
            }
        }

        /// <summary>
        /// 执行打印
        /// </summary>
        /// <param name="margTop"></param>
        /// <param name="margLeft"></param>
        /// <param name="pageusewidth"></param>
        /// <param name="avgcolumwidth"></param>
        /// <param name="pageuseheight"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private int MyPrintMethod(int margTop,int margLeft,int pageusewidth,int avgcolumwidth,int pageuseheight,PrintPageEventArgs e)
        {
            // Renders one page starting at CurrentRow, repeating the title and column header rows
            // at the top of every call. Returns -1 after a page break or when everything is
            // printed, else the next free y after switching to a queued grid.
            bool firstrow = true;
            int rowCount = _gridx.RowsCount;
            int colCount = _gridx.ColumnsCount;
            // Counts hidden rows skipped during this call; they are subtracted so serial numbers
            // stay consecutive.
            int zerocount = 0;
            for (int row = CurrentRow; row < rowCount; row++)
            {
                //如果该行处于隐藏状态
                if (((RowsBase)_gridx.Rows).IsRowVisible(row) == false)
                {
                    zerocount += 1;
                    continue;
                }
                int rowHeight = getRowHeight(row,pageusewidth,e);
                margLeft = e.MarginBounds.Left;
                // A row that does not fit starts the next page: the footer gets row - 2, the page
                // number advances and printing resumes at this same row.
                if ((margTop + rowHeight) >= (pageuseheight + e.MarginBounds.Top))
                {       
                    //翻页，记录当前处于第几行
                    DrawFooter(e, row - 2);
                    this.GrawFreeInfo(e,margTop);
                    PageNo++;
                    e.HasMorePages = true;
                    CurrentRow = row;
                    return -1;
                }
                //第一行为标题
                if (firstrow)
                {
                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle(margLeft, margTop, pageusewidth, rowHeight));
                    string head = _gridx[0, 0].Value.ToString();
                    float headwidth = e.Graphics.MeasureString(head, new Font(new FontFamily("tahoma"), 12, FontStyle.Bold)).Width;
                    e.Graphics.DrawString(head, new Font(new FontFamily("tahoma"), 12), Brushes.Black, new RectangleF((float)(pageusewidth-headwidth) / 2, (float)margTop, headwidth, (float)rowHeight), StrCenterFormat);
                    margTop += rowHeight;
                    //第二行为列名
                    rowHeight = getRowHeight(1,pageusewidth,e);
                    for (int col=0; col < colCount; col++)
                    {
                        if (((ColumnsBase)_gridx.Columns).IsColumnVisible(col) == false)
                            continue;
                        double colRate = double.Parse(colwidthhash[col].ToString());
                        // Width is the column's share of the printable width, rounded by "#": 750
                        // × 0.2 = 150. A product that rounds to 0 formats as "" and int.Parse
                        // throws.
                        int columnWidth = int.Parse((pageusewidth * colRate).ToString("#"));
                        string wz;
                        if (col == 0)
                        {
                            // Column 0 always holds the serial number, whatever the grid contains.
                            wz = "序号";
                        }
                        else
                        {
                            object col1 = _gridx[1, col].Value;
                            if (col1 == null)
                                wz = "";
                            else
                                wz = _gridx[1, col].Value.ToString(); 
                        }
                        // The last visible column stretches to the right margin, absorbing
                        // rounding and the shares of hidden columns. With MarginBounds.Left 50,
                        // width 750 and margLeft 655, it gets 145.
                        if ( isLastCol(col, colCount))
                            columnWidth = pageusewidth - margLeft + e.MarginBounds.Left ;
                        e.Graphics.DrawRectangle(Pens.Black, new Rectangle(margLeft, margTop, columnWidth, rowHeight));
                        e.Graphics.DrawString(wz, new Font(new FontFamily("tahoma"), 12), Brushes.Black, new RectangleF((float)margLeft, (float)margTop, (float)columnWidth, (float)rowHeight),StrCenterFormat);
                        margLeft += columnWidth;
                    }
                    margTop += rowHeight;
                    row--;
                    firstrow = false;
                    continue;
                }
                //第三行以后为数据
                for (int col = 0; col < colCount; col++)
                {
                    if (((ColumnsBase)_gridx.Columns).IsColumnVisible(col) == false)
                        continue;
                    int cellSpan = _gridx[row, col].ColumnSpan;
                    int endownlen = 0;
                    int ewidhtemp = 0;
                    string showstr = "";
                    object spanobj = _gridx[row,col].Value;
                    StringFormat fmt = this.getStrFormat("center");
                    //前进到最后一个单元格，起步单元格已经在循环体左进
                    if (cellSpan > 1)
                    {
                        // A spanned cell's border covers the shares of all spanned columns; hidden
                        // ones have no entry and add nothing. Its text is laid out in the first
                        // column's share only, and in zero width for a 合计 cell.
                        for(int i=0;i<cellSpan;i++)
                        {
                            object oj = colwidthhash[col+i];
                            if (oj == null)
                                continue;
                            double colRate = double.Parse(oj.ToString());
                            endownlen += int.Parse((pageusewidth * colRate).ToString("#"));
                            //求合并单元格的起始宽
                            if (i == 0 && spanobj.ToString() != "合计")
                                ewidhtemp = endownlen;
                            }
                    }
                    else
                    {
                        double colRate = double.Parse(colwidthhash[col].ToString());
                        endownlen = int.Parse((pageusewidth * colRate).ToString("#"));
                        ewidhtemp = endownlen;
                    }
                    //合计合并单元格，不正常的单元格
                    if (spanobj != null && spanobj.ToString() == "合计")
                    {
                        showstr = "合计";
                        fmt = this.getStrFormat("left");
                    }
                    else if (row == 1 && col == 0)
                        showstr = "序号";
                    else if (col == 0)
                    {
                        // Serial numbers come from the row index: row 2 gives 1, and row 6 after
                        // one hidden row on this page gives 4.
                        showstr = (row - 1 - zerocount).ToString();
                    }
                    else
                    {
                        if (spanobj == null)
                            showstr = "";
                        else
                        {
                            showstr = _gridx[row, col].Value.ToString();
                        }
                    }
                    col = col + (cellSpan - 1);
                    //处理边界,单元格未填满
                    if (isLastCol(col, colCount))
                        endownlen = pageusewidth - margLeft + e.MarginBounds.Left;
                    e.Graphics.DrawRectangle(Pens.Black, new Rectangle(margLeft, margTop, endownlen, rowHeight));
                    e.Graphics.DrawString(showstr, new Font(new FontFamily("tahoma"), 12), Brushes.Black, new RectangleF((float)margLeft, (float)margTop, (float)ewidhtemp, (float)rowHeight), fmt);
                    margLeft += endownlen;
                }
                margTop += rowHeight;
            }
            // When the current grid is done and another is queued, the next grid becomes current
            // and drawing continues on this page at the returned y.
            if (multgrid && _queue .Count>0)
            {
                _rowcount = _gridx.RowsCount-2;
                queueGrid();
                return margTop;
            }
            DrawFooter(e, _gridx.RowsCount);
            
            this.GrawFreeInfo(e, margTop);
            e.HasMorePages = false;
            return -1;
        }
        /// <summary>
        /// 多表队列
        /// </summary>
        private void queueGrid()
        {
            // Does nothing when the queue is empty. Each dequeued item is also kept in dequeuelist
            // for restoring on close, and its total columns are read only there.
            if (_queue.Count > 0)
            {
                object[] objs = _queue.Dequeue() as object[];
                dequeuelist.Add(objs);
                _gridx = objs[0] as Grid;
                _colList = objs[1] as IList;
            }
        }
        /// <summary>
        /// 页脚左右信息
        /// </summary>
        /// <param name="e"></param>
        /// <param name="margtop"></param>
        private void GrawFreeInfo(PrintPageEventArgs e, int margtop)
        {
            string righttext = "建诚台 工程项目成本管理 建诚网 www.jiancheng.example ";
            string lefttext = UtilityMainFrm.PjName.Text;
            Font fontx = new Font(new FontFamily("tahoma"), 8);
            SizeF rtextsize = e.Graphics.MeasureString(righttext, fontx);
            SizeF ltextsize = e.Graphics.MeasureString(lefttext, fontx);
            // The project name prints only when UtilityPrint.printpjname is set. Both texts sit
            // one text height below margtop, aligned to the left and right margins.
            if (UtilityPrint.printpjname)
                e.Graphics.DrawString(UtilityMainFrm.PjName.Text, fontx, Brushes.Black, new RectangleF(new PointF((float)e.MarginBounds.Left, (int)margtop + rtextsize.Height), ltextsize));
            e.Graphics.DrawString(righttext, fontx, Brushes.Black, new RectangleF(new PointF(e.MarginBounds.Right - (float)rtextsize.Width, (int)margtop + rtextsize.Height), rtextsize));
        }
        /// <summary>
        /// 是否是最后一列
        /// </summary>
        /// <param name="col"></param>
        /// <param name="colCount"></param>
        /// <returns></returns>
        private bool isLastCol(int col, int colCount)
        {
            // True when no visible column follows col, so trailing hidden columns make an earlier
            // column the last one.
            if (col == colCount - 1)
            {
                return true;
            }
            else if (col < colCount - 1)
            {
                for (int i = 0; i < (colCount - 1 - col); i++)
                {
                    if (((ColumnsBase)_gridx.Columns).IsColumnVisible(col + i + 1))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 返回每行的高度
        /// </summary>
        /// <param name="rowindex"></param>
        /// <param name="pageusewidth"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private int getRowHeight(int rowindex,int pageusewidth, PrintPageEventArgs e)
        {
            // Starts at the grid row height + 6 and grows to the tallest text wrapped at its
            // printed cell width. Example: a height of 20 starts at 26, and a value wrapping to
            // two 19-unit lines raises it to 38.
            int rowCount = _gridx.RowsCount;
            int colCount = _gridx.ColumnsCount;
            int cellwity = 0, margLeft = e.MarginBounds.Left;
            //要先拿到一个初始值
            float rowHeight = ((RowInfo)_gridx.Rows[rowindex]).Height + 6;
            for (int cols = 0; cols < colCount; cols++)
            {
                if (((ColumnsBase)_gridx.Columns).IsColumnVisible(cols) == false)
                    continue;
                int roc = _gridx[rowindex, cols].ColumnSpan;
                if (roc > 1)
                {
                    for (int i = 0; i < roc; i++)
                    {
                        object oj = colwidthhash[cols + i];
                        if (oj == null)
                            continue;
                        double colRate = double.Parse(oj.ToString());
                        cellwity += int.Parse((pageusewidth * colRate).ToString("#"));
                    }
                }
                else
                {
                    double colRate = double.Parse(colwidthhash[cols].ToString());
                    cellwity = int.Parse((pageusewidth * colRate).ToString("#"));
                }
                object obj = _gridx[rowindex, cols].Value;
                string showstr = "";
                if (obj != null && obj.ToString() == "合计")
                {
                    showstr = "合计";
                }
                else if (rowindex == 1 && cols == 0)
                    showstr = "序号";
                else if (cols == 0)
                {
                    // This serial ignores hidden rows; it only affects measuring.
                    showstr = (rowindex - 1).ToString();
                }
                else
                {
                    if (obj == null)
                        showstr = "";
                    else
                    {
                        showstr = _gridx[rowindex, cols].Value.ToString();
                    }
                }
                if (cols == colCount - 1)
                    cellwity = pageusewidth - margLeft + e.MarginBounds.Left;
                float ee = e.Graphics.MeasureString(showstr , new Font(new FontFamily("tahoma"), 12), cellwity).Height;
                if ( ee> rowHeight)
                    rowHeight = ee;
                margLeft += cellwity ;
            }
            return int.Parse(rowHeight.ToString("#"));
        }
        /// <summary>
        /// 根据单元格填充格式返回 StringFormat
        /// </summary>
        /// <param name="fmt"></param>
        /// <returns></returns>
        private StringFormat getStrFormat(string fmt)
        {
            // Only "left" gives near alignment; any other value gives centered text.
            switch(fmt)
            {
                 case "left":
                    return StrLeftFormat  ;
                default:
                    return StrCenterFormat;
            }
        }
        /// <summary>
        /// 第几页信息
        /// </summary>
        /// <param name="e"></param>
        /// <param name="RowsPerPage"></param>
        private void DrawFooter(PrintPageEventArgs e, int RowsPerPage)
        {
            // The page total is computed once, on the first footer drawn, and reused. With 95 data
            // rows and the first break at row 32, RowsPerPage is 30 and ceil(95 / 30) gives 4. The
            // text is centered 26 units below the bottom margin.
            double totalrowcount = _allrowcount;
            RowsPerPage = RowsPerPage + _rowcount; 
            if (PageCount == "")
                PageCount = Math.Ceiling(totalrowcount / RowsPerPage).ToString();
            string PageNum = " 第 " + PageNo.ToString() + " 页,共 " + PageCount + " 页";
            e.Graphics.DrawString(PageNum, new Font(new FontFamily("tahoma"), 12), Brushes.Black, e.MarginBounds.Left + (e.MarginBounds.Width - e.Graphics.MeasureString(PageNum, new Font(new FontFamily("tahoma"), 12),  e.MarginBounds.Width).Width) / 2, e.MarginBounds.Top + e.MarginBounds.Height +26);
        }

        /// <summary>
        /// 计算
        /// </summary>
        private void gridxwidth()
        {
            // Shares are taken over all columns, hidden ones included, but stored only for visible
            // columns, so visible shares sum below 1 whenever a column is hidden. Widths 100, 200,
            // 100 with the middle one hidden give 0.25 and 0.25.
            colwidthhash = new Hashtable();
            int[] colProp = new int[2] { 0, 0 };
            int colCount = _gridx.ColumnsCount;
            for (int i = 0; i < colCount; i++)
            {
                colProp[0] += ((ColumnInfo)_gridx[1, i].Column).Width;
                if (((ColumnsBase)_gridx.Columns).IsColumnVisible(i))
                    colProp[1]++;
            }
            allcolwidth = colProp[0];
            visiblycolwidth = colProp[1];
            for (int i = 0; i < colCount; i++)
            {
                if (((ColumnsBase)_gridx.Columns).IsColumnVisible(i))
                {
                    //全列宽
                    int allwidth = ((ColumnInfo)_gridx[1, i].Column).Width;
                    double colProc = double.Parse(allwidth.ToString());
                    double d = colProc / allcolwidth;
                    colwidthhash.Add(i, d);
                }
            }
        }
        /// <summary>
        /// 表列号是否需要打印
        /// </summary>
        /// <param name="columnindex"></param>
        /// <returns></returns>
        private bool allowPrint(int columnindex)
        {
            var vd = from obj in _colList.Cast<object>() where columnindex.ToString() == obj.ToString() select obj;
           
            if (vd.Count() > 0)
                return true;
            else
                return false;
        }
    }
}
