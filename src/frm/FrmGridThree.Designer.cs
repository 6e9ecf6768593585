using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Cost.BLL.frm
{
    public partial class FrmGridThree : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        protected Model.CellBackColorAlternate viewNormal = new Model.CellBackColorAlternate(Color.White, Color.WhiteSmoke);
        protected Model.Grid1CellClickEvent gd1celldbclick = new Model.Grid1CellClickEvent();
        protected Model.Grid1CellClickEvent gd2celldbclick = new Model.Grid1CellClickEvent();
        protected Model.GridxDbClickEvent gd3celldbclick = new Model.GridxDbClickEvent();
        protected Hashtable typehash = new Hashtable();
        protected SortedList temphash = new SortedList();
        protected SourceGrid.Grid.GridRow _sortbeforerow = null;
        protected IList cdslist = null; //查询设置中的选择的条件列表
        protected int[] totlcolumn = null;
        #region 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        protected void InitializeComponent()
        {
            grid3 = new SourceGrid.Grid();
            grid2 = new SourceGrid.Grid();
            grid1 = new SourceGrid.Grid();
            pnlSearch = new Panel();
            orginlab = new Label();
            searchtextlab = new DevComponents.DotNetBar.LabelX();
            linklabsearch = new LinkLabel();
            checkstretch = new CheckBox();
            panel1 = new Panel();
            buttonX2 = new DevComponents.DotNetBar.ButtonX();
            buttonX5 = new DevComponents.DotNetBar.ButtonX();
            btnimage = new DevComponents.DotNetBar.ButtonX();
            btncvs = new DevComponents.DotNetBar.ButtonX();
            btnhtml = new DevComponents.DotNetBar.ButtonX();
            panel2 = new Panel();
            panel3 = new Panel();
            menuStrip1 = new System.Windows.Forms.MenuStrip();
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            pnlSearch.SuspendLayout();
            panel1.SuspendLayout();
            menuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // grid3
            // 
            grid3.BackColor = Color.WhiteSmoke;
            grid3.BorderStyle = BorderStyle.FixedSingle;
            grid3.Dock = DockStyle.Fill;
            grid3.Location = new Point(0, 419);
            grid3.Name = "grid3";
            grid3.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            grid3.SelectionMode = SourceGrid.GridSelectionMode.Row;
            grid3.Size = new Size(484, 18);
            grid3.TabIndex = 15;
            grid3.TabStop = true;
            grid3.ToolTipText = "";
            // 
            // grid2
            // 
            grid2.BackColor = Color.WhiteSmoke;
            grid2.BorderStyle = BorderStyle.FixedSingle;
            grid2.Dock = DockStyle.Top;
            grid2.Location = new Point(0, 187);
            grid2.Name = "grid2";
            grid2.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            grid2.SelectionMode = SourceGrid.GridSelectionMode.Row;
            grid2.Size = new Size(484, 232);
            grid2.TabIndex = 14;
            grid2.TabStop = true;
            grid2.ToolTipText = "";
            // 
            // grid1
            // 
            grid1.BackColor = Color.WhiteSmoke;
            grid1.BorderStyle = BorderStyle.FixedSingle;
            grid1.Dock = DockStyle.Top;
            grid1.Location = new Point(0, 25);
            grid1.Name = "grid1";
            grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            grid1.Size = new Size(484, 161);
            grid1.TabIndex = 13;
            grid1.TabStop = true;
            grid1.ToolTipText = "";
            // 
            // pnlSearch
            // 
            pnlSearch.Controls.Add(orginlab);
            pnlSearch.Controls.Add(searchtextlab);
            pnlSearch.Controls.Add(linklabsearch);
            pnlSearch.Controls.Add(checkstretch);
            pnlSearch.Dock = DockStyle.Bottom;
            pnlSearch.Location = new Point(0, 437);
            pnlSearch.Name = "pnlSearch";
            pnlSearch.Size = new Size(484, 21);
            pnlSearch.TabIndex = 16;
            // 
            // orginlab
            // 
            orginlab.Dock = DockStyle.Right;
            orginlab.Location = new Point(484, 0);
            orginlab.Name = "orginlab";
            orginlab.Size = new Size(0, 21);
            orginlab.TabIndex = 2;
            // 
            // searchtextlab
            // 
            searchtextlab.BackColor = Color.WhiteSmoke;
            searchtextlab.Dock = DockStyle.Fill;
            searchtextlab.ForeColor = Color.Black;
            searchtextlab.Location = new Point(111, 0);
            searchtextlab.Name = "searchtextlab";
            searchtextlab.Size = new Size(373, 21);
            searchtextlab.TabIndex = 1;
            searchtextlab.Text = "全部";
            // 
            // linklabsearch
            // 
            linklabsearch.BackColor = Color.WhiteSmoke;
            linklabsearch.Dock = DockStyle.Left;
            linklabsearch.LinkColor = Color.FromArgb(0, 0, 192);
            linklabsearch.Location = new Point(49, 0);
            linklabsearch.Name = "linklabsearch";
            linklabsearch.Size = new Size(62, 21);
            linklabsearch.TabIndex = 0;
            linklabsearch.TabStop = true;
            linklabsearch.Text = "查询设置";
            linklabsearch.TextAlign = ContentAlignment.MiddleCenter;
            linklabsearch.LinkClicked += new LinkLabelLinkClickedEventHandler(linklabsearch_LinkClicked);
            // 
            // checkstretch
            // 
            checkstretch.AutoSize = true;
            checkstretch.BackColor = Color.WhiteSmoke;
            checkstretch.Dock = DockStyle.Left;
            checkstretch.Location = new Point(0, 0);
            checkstretch.Name = "checkstretch";
            checkstretch.Size = new Size(49, 21);
            checkstretch.TabIndex = 3;
            checkstretch.Text = "拉伸";
            checkstretch.UseVisualStyleBackColor = false;
            checkstretch.CheckStateChanged += new EventHandler(checkstretch_CheckStateChanged);
            // 
            // panel1
            // 
            panel1.AutoSize = true;
            panel1.BackColor = Color.WhiteSmoke;
            panel1.Controls.Add(buttonX2);
            panel1.Controls.Add(buttonX5);
            panel1.Controls.Add(btnimage);
            panel1.Controls.Add(btncvs);
            panel1.Controls.Add(btnhtml);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 1);
            panel1.Name = "panel1";
            panel1.Size = new Size(484, 24);
            panel1.TabIndex = 17;
            // 
            // buttonX2
            // 
            buttonX2.AccessibleRole = AccessibleRole.PushButton;
            buttonX2.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            buttonX2.Location = new Point(8, 3);
            buttonX2.Name = "buttonX2";
            buttonX2.Size = new Size(51, 18);
            buttonX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            buttonX2.TabIndex = 24;
            buttonX2.Text = "更新(U)";
            buttonX2.Click += new EventHandler(btnupdate_Click);
            // 
            // buttonX5
            // 
            buttonX5.AccessibleRole = AccessibleRole.PushButton;
            buttonX5.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            buttonX5.Location = new Point(59, 3);
            buttonX5.Name = "buttonX5";
            buttonX5.Size = new Size(51, 18);
            buttonX5.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            buttonX5.TabIndex = 25;
            buttonX5.Text = "打印";
            buttonX5.Click += new EventHandler(btnprint_Click);
            // 
            // btnimage
            // 
            btnimage.AccessibleRole = AccessibleRole.PushButton;
            btnimage.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            btnimage.Location = new Point(265, 3);
            btnimage.Name = "btnimage";
            btnimage.Size = new Size(71, 18);
            btnimage.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            btnimage.TabIndex = 28;
            btnimage.Text = "导成图片";
            btnimage.Tooltip = "导成图片(I)";
            btnimage.Click += new EventHandler(btnimage_Click);
            // 
            // btncvs
            // 
            btncvs.AccessibleRole = AccessibleRole.PushButton;
            btncvs.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            btncvs.Location = new Point(112, 3);
            btncvs.Name = "btncvs";
            btncvs.Size = new Size(71, 18);
            btncvs.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            btncvs.TabIndex = 26;
            btncvs.Text = "导成excel";
            btncvs.Tooltip = "导成excel(E)";
            btncvs.Click += new EventHandler(btncvs_Click);
            // 
            // btnhtml
            // 
            btnhtml.AccessibleRole = AccessibleRole.PushButton;
            btnhtml.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            btnhtml.Location = new Point(188, 3);
            btnhtml.Name = "btnhtml";
            btnhtml.Size = new Size(71, 18);
            btnhtml.Style = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
            btnhtml.TabIndex = 27;
            btnhtml.Text = "导成网页";
            btnhtml.Tooltip = "导成网页(H)";
            btnhtml.Click += new EventHandler(btnhtml_Click);
            // 
            // panel2
            // 
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 186);
            panel2.Name = "panel2";
            panel2.Size = new Size(484, 1);
            panel2.TabIndex = 18;
            // 
            // panel3
            // 
            panel3.Dock = DockStyle.Top;
            panel3.Location = new Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new Size(484, 1);
            panel3.TabIndex = 19;
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripMenuItem1});
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(484, 24);
            menuStrip1.TabIndex = 20;
            menuStrip1.Text = "menuStrip1";
            menuStrip1.Visible = false;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripMenuItem2,
            toolStripMenuItem3,
            toolStripMenuItem4,
            toolStripMenuItem5,
            toolStripMenuItem6});
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(125, 20);
            toolStripMenuItem1.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.ShortcutKeys = ((Keys)((Keys.Alt | Keys.U)));
            toolStripMenuItem2.Size = new Size(220, 22);
            toolStripMenuItem2.Text = "toolStripMenuItem2";
            toolStripMenuItem2.Click += new EventHandler(btnupdate_Click);
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.ShortcutKeys = ((Keys)((Keys.Alt | Keys.P)));
            toolStripMenuItem3.Size = new Size(220, 22);
            toolStripMenuItem3.Text = "toolStripMenuItem3";
            toolStripMenuItem3.Click += new EventHandler(btnprint_Click);
            // 
            // toolStripMenuItem4
            // 
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.ShortcutKeys = ((Keys)((Keys.Alt | Keys.E)));
            toolStripMenuItem4.Size = new Size(220, 22);
            toolStripMenuItem4.Text = "ToCVS";
            toolStripMenuItem4.Click += new EventHandler(btncvs_Click);
            // 
            // toolStripMenuItem5
            // 
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.ShortcutKeys = ((Keys)((Keys.Alt | Keys.H)));
            toolStripMenuItem5.Size = new Size(220, 22);
            toolStripMenuItem5.Text = "ToHtml";
            toolStripMenuItem5.Click += new EventHandler(btnhtml_Click);
            // 
            // toolStripMenuItem6
            // 
            toolStripMenuItem6.Name = "toolStripMenuItem6";
            toolStripMenuItem6.ShortcutKeys = ((Keys)((Keys.Alt | Keys.I)));
            toolStripMenuItem6.Size = new Size(220, 22);
            toolStripMenuItem6.Text = "ToImage";
            toolStripMenuItem6.Click += new EventHandler(btnimage_Click);
            // 
            // FrmGridThree
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(484, 458);
            Controls.Add(grid3);
            Controls.Add(grid2);
            Controls.Add(panel2);
            Controls.Add(grid1);
            Controls.Add(pnlSearch);
            Controls.Add(panel1);
            Controls.Add(panel3);
            Controls.Add(menuStrip1);
            ImeMode = ImeMode.On;
            MainMenuStrip = menuStrip1;
            Name = "FrmGridThree";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "CaschStat";
            Load += new EventHandler(Frm_Load);
            pnlSearch.ResumeLayout(false);
            pnlSearch.PerformLayout();
            panel1.ResumeLayout(false);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        protected System.ComponentModel.IContainer components = null;
        protected SourceGrid.Grid grid3;
        protected SourceGrid.Grid grid2;
        protected SourceGrid.Grid grid1;
        protected Panel pnlSearch;
        protected Label orginlab;
        protected DevComponents.DotNetBar.LabelX searchtextlab;
        protected LinkLabel linklabsearch;
        protected Panel panel1;
        protected Panel panel2;
        protected Panel panel3;
        protected MenuStrip menuStrip1;
        protected ToolStripMenuItem toolStripMenuItem1;
        protected ToolStripMenuItem toolStripMenuItem2;
        protected ToolStripMenuItem toolStripMenuItem3;
        protected CheckBox checkstretch;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private DevComponents.DotNetBar.ButtonX buttonX2;
        private DevComponents.DotNetBar.ButtonX buttonX5;
        private DevComponents.DotNetBar.ButtonX btnimage;
        private DevComponents.DotNetBar.ButtonX btncvs;
        private DevComponents.DotNetBar.ButtonX btnhtml;
        protected IDAL.IActionTemplate _iact = null;
    }
}
