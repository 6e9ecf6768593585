namespace Cost.BLL {
    partial class FrmView {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent() {
            this.gridx = new SourceGrid.Grid();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.导入数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlSearch = new System.Windows.Forms.Panel();
            this.orginlab = new System.Windows.Forms.Label();
            this.searchtextlab = new DevComponents.DotNetBar.LabelX();
            this.linklabsearch = new System.Windows.Forms.LinkLabel();
            this.checkstretch = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnExport = new DevComponents.DotNetBar.ButtonX();
            this.btntoexcel = new DevComponents.DotNetBar.ButtonX();
            this.pnlsmpsearch = new System.Windows.Forms.Panel();
            this.lblsmpsearch = new System.Windows.Forms.Label();
            this.txtsmpsearch = new System.Windows.Forms.TextBox();
            this.btnsmpsearch = new DevComponents.DotNetBar.ButtonX();
            this.btnImport = new DevComponents.DotNetBar.ButtonX();
            this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX7 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX3 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX6 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX4 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX5 = new DevComponents.DotNetBar.ButtonX();
            this.menuStrip1.SuspendLayout();
            this.pnlSearch.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlsmpsearch.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridx
            // 
            this.gridx.BackColor = System.Drawing.Color.WhiteSmoke;
            this.gridx.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridx.Location = new System.Drawing.Point(0, 25);
            this.gridx.Name = "gridx";
            this.gridx.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.gridx.SelectionMode = SourceGrid.GridSelectionMode.Column;
            this.gridx.Size = new System.Drawing.Size(1002, 466);
            this.gridx.TabIndex = 3;
            this.gridx.TabStop = true;
            this.gridx.ToolTipText = "";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(755, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.导入数据ToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(125, 20);
            this.toolStripMenuItem1.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.ShortcutKeyDisplayString = "";
            this.toolStripMenuItem2.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.N)));
            this.toolStripMenuItem2.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem2.Text = "添加信息";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.ShortcutKeyDisplayString = "";
            this.toolStripMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.P)));
            this.toolStripMenuItem3.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem3.Text = "打印";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.U)));
            this.toolStripMenuItem4.Size = new System.Drawing.Size(160, 22);
            this.toolStripMenuItem4.Text = "更新";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.update_Click);
            // 
            // 导入数据ToolStripMenuItem
            // 
            this.导入数据ToolStripMenuItem.Name = "导入数据ToolStripMenuItem";
            this.导入数据ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.T)));
            this.导入数据ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.导入数据ToolStripMenuItem.Text = "导入数据";
            this.导入数据ToolStripMenuItem.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.E)));
            this.toolStripMenuItem5.Size = new System.Drawing.Size(157, 22);
            this.toolStripMenuItem5.Text = "ToCVS";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.btnToCVS_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.H)));
            this.toolStripMenuItem6.Size = new System.Drawing.Size(157, 22);
            this.toolStripMenuItem6.Text = "ToHtml";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.btnToHtml_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.I)));
            this.toolStripMenuItem7.Size = new System.Drawing.Size(157, 22);
            this.toolStripMenuItem7.Text = "ToImage";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.btnToImage_Click);
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.orginlab);
            this.pnlSearch.Controls.Add(this.searchtextlab);
            this.pnlSearch.Controls.Add(this.linklabsearch);
            this.pnlSearch.Controls.Add(this.checkstretch);
            this.pnlSearch.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSearch.Location = new System.Drawing.Point(0, 491);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(1002, 21);
            this.pnlSearch.TabIndex = 5;
            // 
            // orginlab
            // 
            this.orginlab.Dock = System.Windows.Forms.DockStyle.Right;
            this.orginlab.Location = new System.Drawing.Point(1002, 0);
            this.orginlab.Name = "orginlab";
            this.orginlab.Size = new System.Drawing.Size(0, 21);
            this.orginlab.TabIndex = 2;
            // 
            // searchtextlab
            // 
            this.searchtextlab.BackColor = System.Drawing.Color.WhiteSmoke;
            this.searchtextlab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.searchtextlab.ForeColor = System.Drawing.Color.Black;
            this.searchtextlab.Location = new System.Drawing.Point(115, 0);
            this.searchtextlab.Name = "searchtextlab";
            this.searchtextlab.Size = new System.Drawing.Size(887, 21);
            this.searchtextlab.TabIndex = 1;
            this.searchtextlab.Text = "全部";
            // 
            // linklabsearch
            // 
            this.linklabsearch.BackColor = System.Drawing.Color.WhiteSmoke;
            this.linklabsearch.Dock = System.Windows.Forms.DockStyle.Left;
            this.linklabsearch.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.linklabsearch.Location = new System.Drawing.Point(49, 0);
            this.linklabsearch.Name = "linklabsearch";
            this.linklabsearch.Size = new System.Drawing.Size(66, 21);
            this.linklabsearch.TabIndex = 0;
            this.linklabsearch.TabStop = true;
            this.linklabsearch.Text = "查询设置";
            this.linklabsearch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linklabsearch.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklabsearch_LinkClicked);
            // 
            // checkstretch
            // 
            this.checkstretch.AutoSize = true;
            this.checkstretch.BackColor = System.Drawing.Color.WhiteSmoke;
            this.checkstretch.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkstretch.Location = new System.Drawing.Point(0, 0);
            this.checkstretch.Name = "checkstretch";
            this.checkstretch.Size = new System.Drawing.Size(49, 21);
            this.checkstretch.TabIndex = 3;
            this.checkstretch.Text = "拉伸";
            this.checkstretch.UseVisualStyleBackColor = false;
            this.checkstretch.CheckStateChanged += new System.EventHandler(this.checkstretch_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Controls.Add(this.btntoexcel);
            this.panel1.Controls.Add(this.pnlsmpsearch);
            this.panel1.Controls.Add(this.btnImport);
            this.panel1.Controls.Add(this.buttonX2);
            this.panel1.Controls.Add(this.buttonX7);
            this.panel1.Controls.Add(this.buttonX3);
            this.panel1.Controls.Add(this.buttonX6);
            this.panel1.Controls.Add(this.buttonX4);
            this.panel1.Controls.Add(this.buttonX5);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1002, 25);
            this.panel1.TabIndex = 4;
            // 
            // btnExport
            // 
            this.btnExport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnExport.Location = new System.Drawing.Point(494, 4);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(63, 18);
            this.btnExport.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.btnExport.TabIndex = 26;
            this.btnExport.Text = "导出数据";
            this.btnExport.Visible = false;
            // 
            // btntoexcel
            // 
            this.btntoexcel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btntoexcel.Location = new System.Drawing.Point(431, 4);
            this.btntoexcel.Name = "btntoexcel";
            this.btntoexcel.Size = new System.Drawing.Size(63, 18);
            this.btntoexcel.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.btntoexcel.TabIndex = 25;
            this.btntoexcel.Text = "导成excel";
            this.btntoexcel.Visible = false;
            this.btntoexcel.Click += new System.EventHandler(this.btnToCVS_Click);
            // 
            // pnlsmpsearch
            // 
            this.pnlsmpsearch.Controls.Add(this.lblsmpsearch);
            this.pnlsmpsearch.Controls.Add(this.txtsmpsearch);
            this.pnlsmpsearch.Controls.Add(this.btnsmpsearch);
            this.pnlsmpsearch.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlsmpsearch.Location = new System.Drawing.Point(675, 0);
            this.pnlsmpsearch.Name = "pnlsmpsearch";
            this.pnlsmpsearch.Size = new System.Drawing.Size(327, 25);
            this.pnlsmpsearch.TabIndex = 4;
            // 
            // lblsmpsearch
            // 
            this.lblsmpsearch.Location = new System.Drawing.Point(74, 5);
            this.lblsmpsearch.Name = "lblsmpsearch";
            this.lblsmpsearch.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblsmpsearch.Size = new System.Drawing.Size(88, 15);
            this.lblsmpsearch.TabIndex = 11;
            this.lblsmpsearch.Text = "列名称";
            this.lblsmpsearch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtsmpsearch
            // 
            this.txtsmpsearch.Location = new System.Drawing.Point(165, 2);
            this.txtsmpsearch.Name = "txtsmpsearch";
            this.txtsmpsearch.Size = new System.Drawing.Size(102, 21);
            this.txtsmpsearch.TabIndex = 12;
            // 
            // btnsmpsearch
            // 
            this.btnsmpsearch.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnsmpsearch.Location = new System.Drawing.Point(269, 1);
            this.btnsmpsearch.Name = "btnsmpsearch";
            this.btnsmpsearch.Size = new System.Drawing.Size(55, 23);
            this.btnsmpsearch.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.btnsmpsearch.TabIndex = 4;
            this.btnsmpsearch.Text = "查询";
            this.btnsmpsearch.Click += new System.EventHandler(this.btnsmpsearch_Click);
            // 
            // btnImport
            // 
            this.btnImport.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnImport.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.btnImport.Location = new System.Drawing.Point(348, 4);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(77, 18);
            this.btnImport.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.btnImport.TabIndex = 24;
            this.btnImport.Text = "导入数据...";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // buttonX2
            // 
            this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX2.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.buttonX2.Location = new System.Drawing.Point(8, 4);
            this.buttonX2.Name = "buttonX2";
            this.buttonX2.Size = new System.Drawing.Size(51, 18);
            this.buttonX2.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.buttonX2.TabIndex = 18;
            this.buttonX2.Text = "更新(U)";
            this.buttonX2.Click += new System.EventHandler(this.update_Click);
            // 
            // buttonX7
            // 
            this.buttonX7.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX7.Location = new System.Drawing.Point(293, 4);
            this.buttonX7.Name = "buttonX7";
            this.buttonX7.Size = new System.Drawing.Size(48, 18);
            this.buttonX7.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.buttonX7.TabIndex = 23;
            this.buttonX7.Text = "打印(P)";
            this.buttonX7.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // buttonX3
            // 
            this.buttonX3.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX3.Location = new System.Drawing.Point(63, 4);
            this.buttonX3.Name = "buttonX3";
            this.buttonX3.Size = new System.Drawing.Size(51, 18);
            this.buttonX3.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.buttonX3.TabIndex = 19;
            this.buttonX3.Text = "添加(N)";
            this.buttonX3.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // buttonX6
            // 
            this.buttonX6.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX6.Location = new System.Drawing.Point(222, 4);
            this.buttonX6.Name = "buttonX6";
            this.buttonX6.Size = new System.Drawing.Size(65, 18);
            this.buttonX6.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.buttonX6.TabIndex = 22;
            this.buttonX6.Text = "导成网页";
            this.buttonX6.Click += new System.EventHandler(this.btnToHtml_Click);
            // 
            // buttonX4
            // 
            this.buttonX4.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX4.Location = new System.Drawing.Point(116, 4);
            this.buttonX4.Name = "buttonX4";
            this.buttonX4.Size = new System.Drawing.Size(42, 18);
            this.buttonX4.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.buttonX4.TabIndex = 20;
            this.buttonX4.Text = "删除";
            this.buttonX4.Click += new System.EventHandler(this.btndelete_Click);
            // 
            // buttonX5
            // 
            this.buttonX5.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX5.Location = new System.Drawing.Point(157, 4);
            this.buttonX5.Name = "buttonX5";
            this.buttonX5.Size = new System.Drawing.Size(65, 18);
            this.buttonX5.Style = (DevComponents.DotNetBar.eDotNetBarStyle)3;
            this.buttonX5.TabIndex = 21;
            this.buttonX5.Text = "导成图片";
            this.buttonX5.Click += new System.EventHandler(this.btnToImage_Click);
            // 
            // FrmView
            // 
            this.AcceptButton = this.btnsmpsearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1002, 512);
            this.Controls.Add(this.gridx);
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ImeMode = System.Windows.Forms.ImeMode.On;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmView";
            this.Load += new System.EventHandler(this.FrmView_Load);
            this.VisibleChanged += new System.EventHandler(this.FrmView_VisibleChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmView_KeyUp);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.pnlsmpsearch.ResumeLayout(false);
            this.pnlsmpsearch.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SourceGrid.Grid gridx;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.Panel pnlSearch;
        private System.Windows.Forms.LinkLabel linklabsearch;
        private DevComponents.DotNetBar.LabelX searchtextlab;
        private System.Windows.Forms.Label orginlab;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkstretch;
        private System.Windows.Forms.ToolStripMenuItem 导入数据ToolStripMenuItem;
        private System.Windows.Forms.Label lblsmpsearch;
        private System.Windows.Forms.Panel pnlsmpsearch;
        private System.Windows.Forms.TextBox txtsmpsearch;
        private DevComponents.DotNetBar.ButtonX btnsmpsearch;
        private DevComponents.DotNetBar.ButtonX buttonX2;
        private DevComponents.DotNetBar.ButtonX buttonX3;
        private DevComponents.DotNetBar.ButtonX buttonX4;
        private DevComponents.DotNetBar.ButtonX buttonX5;
        private DevComponents.DotNetBar.ButtonX buttonX6;
        private DevComponents.DotNetBar.ButtonX buttonX7;
        private DevComponents.DotNetBar.ButtonX btnImport;
        private DevComponents.DotNetBar.ButtonX btntoexcel;
        private DevComponents.DotNetBar.ButtonX btnExport;
    }
}
