using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SourceGrid;

namespace Cost.BLL.frm
{
    public partial class FrmGridTwo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlSearch = new Panel();
            this.orginlab = new Label();
            this.searchtextlab = new DevComponents.DotNetBar.LabelX();
            this.linklabsearch = new LinkLabel();
            this.checkstretch = new CheckBox();
            this.panel1 = new Panel();
            this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
            this.buttonX5 = new DevComponents.DotNetBar.ButtonX();
            this.btnimage = new DevComponents.DotNetBar.ButtonX();
            this.btncvs = new DevComponents.DotNetBar.ButtonX();
            this.btnhtml = new DevComponents.DotNetBar.ButtonX();
            this.panel2 = new Panel();
            this.menuStrip1 = new MenuStrip();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripMenuItem();
            this.toolStripMenuItem5 = new ToolStripMenuItem();
            this.toolStripMenuItem6 = new ToolStripMenuItem();
            this.grid2 = new SourceGrid.Grid();
            this.grid1 = new SourceGrid.Grid();
            this.pnlSearch.SuspendLayout();
            this.panel1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout(); 
            // 
            // pnlSearch
            // 
            this.pnlSearch.Controls.Add(this.orginlab);
            this.pnlSearch.Controls.Add(this.searchtextlab);
            this.pnlSearch.Controls.Add(this.linklabsearch);
            this.pnlSearch.Controls.Add(this.checkstretch);
            this.pnlSearch.Dock = DockStyle.Bottom;
            this.pnlSearch.Location = new System.Drawing.Point(0, 376);
            this.pnlSearch.Name = "pnlSearch";
            this.pnlSearch.Size = new System.Drawing.Size(406, 21);
            this.pnlSearch.TabIndex = 7;
            // 
            // orginlab
            //
            this.orginlab.Dock = DockStyle.Right;
            this.orginlab.Location = new System.Drawing.Point(406, 0);
            this.orginlab.Name = "orginlab";
            this.orginlab.Size = new System.Drawing.Size(00, 21);
            this.orginlab.TabIndex = 2; 
            // 
            // searchtextlab
            //
            this.searchtextlab.BackColor = System.Drawing.Color.WhiteSmoke;
            this.searchtextlab.Dock = DockStyle.Fill;
            this.searchtextlab.ForeColor = System.Drawing.Color.Black;
            this.searchtextlab.Location = new System.Drawing.Point(112, 0);
            this.searchtextlab.Name = "searchtextlab";
            this.searchtextlab.Size = new System.Drawing.Size(294, 21);
            this.searchtextlab.TabIndex = 1;
            this.searchtextlab.Text = "全部";
            // 
            // linklabsearch
            //
            this.linklabsearch.BackColor = System.Drawing.Color.WhiteSmoke;
            this.linklabsearch.Dock = DockStyle.Left;
            this.linklabsearch.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.linklabsearch.Location = new System.Drawing.Point(49, 0);
            this.linklabsearch.Name = "linklabsearch";
            this.linklabsearch.Size = new System.Drawing.Size(63, 21);
            this.linklabsearch.TabIndex = 0;
            this.linklabsearch.TabStop = true;
            this.linklabsearch.Text = "查询设置";
            this.linklabsearch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linklabsearch.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linklabsearch_LinkClicked_1);
            // 
            // checkstretch
            // 
            this.checkstretch.AutoSize = true;
            this.checkstretch.BackColor = System.Drawing.Color.WhiteSmoke;
            this.checkstretch.Dock = DockStyle.Left;
            this.checkstretch.Location = new System.Drawing.Point(0, 0);
            this.checkstretch.Name = "checkstretch";
            this.checkstretch.Size = new System.Drawing.Size(49, 21);
            this.checkstretch.TabIndex = 3;
            this.checkstretch.Text = "拉伸";
            this.checkstretch.UseVisualStyleBackColor = false;
            this.checkstretch.CheckStateChanged += new EventHandler(this.checkstretch_CheckedChanged);
            // 
            // panel1
            //
            this.panel1.AutoSize = true;
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.buttonX2);
            this.panel1.Controls.Add(this.buttonX5);
            this.panel1.Controls.Add(this.btnimage);
            this.panel1.Controls.Add(this.btncvs);
            this.panel1.Controls.Add(this.btnhtml);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(406, 25);
            this.panel1.TabIndex = 8;
            // 
            // buttonX2
            // 
            this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX2.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.buttonX2.Location = new System.Drawing.Point(6, 4);
            this.buttonX2.Name = "buttonX2";
            this.buttonX2.Size = new System.Drawing.Size(51, 18);
            this.buttonX2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.buttonX2.TabIndex = 19;
            this.buttonX2.Text = "更新(U)";
            this.buttonX2.Click += new System.EventHandler(this.btnupdate_Click);
            // 
            // buttonX5
            // 
            this.buttonX5.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX5.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.buttonX5.Location = new System.Drawing.Point(57, 4);
            this.buttonX5.Name = "buttonX5";
            this.buttonX5.Size = new System.Drawing.Size(51, 18);
            this.buttonX5.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.buttonX5.TabIndex = 20;
            this.buttonX5.Text = "打印";
            this.buttonX5.Click += new System.EventHandler(this.btnprint_Click);
            // 
            // btnimage
            // 
            this.btnimage.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnimage.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.btnimage.Location = new System.Drawing.Point(263, 4);
            this.btnimage.Name = "btnimage";
            this.btnimage.Size = new System.Drawing.Size(71, 18);
            this.btnimage.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.btnimage.TabIndex = 23;
            this.btnimage.Text = "导成图片";
            this.btnimage.Tooltip = "导成图片(I)";
            this.btnimage.Click += new System.EventHandler(this.btnimage_Click);
            // 
            // btncvs
            // 
            this.btncvs.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btncvs.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.btncvs.Location = new System.Drawing.Point(110, 4);
            this.btncvs.Name = "btncvs";
            this.btncvs.Size = new System.Drawing.Size(71, 18);
            this.btncvs.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.btncvs.TabIndex = 21;
            this.btncvs.Text = "导成excel";
            this.btncvs.Tooltip = "导成excel(E)";
            this.btncvs.Click += new System.EventHandler(this.btncvs_Click);
            // 
            // btnhtml
            // 
            this.btnhtml.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnhtml.ImagePosition = DevComponents.DotNetBar.eImagePosition.Left;
            this.btnhtml.Location = new System.Drawing.Point(186, 4);
            this.btnhtml.Name = "btnhtml";
            this.btnhtml.Size = new System.Drawing.Size(71, 18);
            this.btnhtml.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.btnhtml.TabIndex = 22;
            this.btnhtml.Text = "导成网页";
            this.btnhtml.Tooltip = "导成网页(H)";
            this.btnhtml.Click += new System.EventHandler(this.btnhtml_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 348);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(406, 1);
            this.panel2.TabIndex = 9;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(406, 24);
            this.menuStrip1.TabIndex = 10;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(125, 20);
            this.toolStripMenuItem1.Text = "toolStripMenuItem1";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.ShortcutKeys = ((Keys)(((Keys.Alt | Keys.U))));
            this.toolStripMenuItem2.Size = new System.Drawing.Size(220, 22);
            this.toolStripMenuItem2.Text = "toolStripMenuItem2";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.btnupdate_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.ShortcutKeys = ((Keys)(((Keys.Alt | Keys.P))));
            this.toolStripMenuItem3.Size = new System.Drawing.Size(220, 22);
            this.toolStripMenuItem3.Text = "toolStripMenuItem3";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.btnprint_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.ShortcutKeys = ((Keys)(((Keys.Alt | Keys.E))));
            this.toolStripMenuItem4.Size = new System.Drawing.Size(220, 22);
            this.toolStripMenuItem4.Text = "ToCVS";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.btncvs_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.ShortcutKeys = ((Keys)(((Keys.Alt | Keys.H))));
            this.toolStripMenuItem5.Size = new System.Drawing.Size(220, 22);
            this.toolStripMenuItem5.Text = "ToHtml";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.btnhtml_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.ShortcutKeys = ((Keys)(((Keys.Alt | Keys.I))));
            this.toolStripMenuItem6.Size = new System.Drawing.Size(220, 22);
            this.toolStripMenuItem6.Text = "ToImage";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.btnimage_Click);
            // 
            // grid2
            // 
            this.grid2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.grid2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.grid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid2.Location = new System.Drawing.Point(0, 349);
            this.grid2.Name = "grid2";
            this.grid2.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid2.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid2.Size = new System.Drawing.Size(406, 27);
            this.grid2.TabIndex = 5;
            this.grid2.TabStop = true;
            this.grid2.ToolTipText = "";
            // 
            // grid1
            // 
            this.grid1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.grid1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.grid1.Dock = System.Windows.Forms.DockStyle.Top;
            this.grid1.Location = new System.Drawing.Point(0, 25);
            this.grid1.Name = "grid1";
            this.grid1.OptimizeMode = SourceGrid.CellOptimizeMode.ForRows;
            this.grid1.SelectionMode = SourceGrid.GridSelectionMode.Row;
            this.grid1.Size = new System.Drawing.Size(406, 323);
            this.grid1.TabIndex = 4;
            this.grid1.TabStop = true;
            this.grid1.ToolTipText = "";
            // 
            // FrmGridTwo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 397);
            this.Controls.Add(this.grid2);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.grid1); 
            this.Controls.Add(this.pnlSearch);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.ImeMode = System.Windows.Forms.ImeMode.On;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmGridTwo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "WorkerStageStat";
            this.Load += new EventHandler(this.Frm_Load);
            this.KeyUp += new KeyEventHandler(this.FrmGridTwo_KeyUp);
            this.pnlSearch.ResumeLayout(false);
            this.pnlSearch.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout(); 
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevComponents.DotNetBar.ButtonX buttonX5;
        private DevComponents.DotNetBar.ButtonX buttonX2;
        private DevComponents.DotNetBar.ButtonX btnhtml;
        private DevComponents.DotNetBar.ButtonX btncvs;
        private DevComponents.DotNetBar.ButtonX btnimage;
    }
}
