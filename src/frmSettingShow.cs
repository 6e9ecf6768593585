/*
 * Dialog that shows the content control and the info panel for one menu configuration, under a
 * header reading "工程" followed by the configuration's function text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cost.Model;
using Cost.Factory;
using Cost.IDAL;
using Cost.Utility;
using Cost.Enum;
namespace Cost.BLL
{
    public class FrmSettingShow : Form
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.LabelX labelX1;
        private System.Windows.Forms.Label label1;
        private Panel panel1;
        public FrmSettingShow(MenuItemcfg micfg)
        {
            InitializeComponent();
            // The content control and the CostPanel built from the same configuration both go into
            // panel1, in that order.
            panel1.Controls.Add(ContentCtr.getControl(micfg));
            CostPanel pl = ContentCtr.getInfoPanel(micfg) as CostPanel;
            panel1.Controls.Add(pl);

            labelX1.Text = "工程"+micfg.funtext;
        } 
       protected override void Dispose(bool disposing)
       {
           if (disposing && (components != null))
           {
               components.Dispose();
           }
           base.Dispose(disposing);
       }

       private void InitializeComponent()
       {
           this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
           this.labelX1 = new DevComponents.DotNetBar.LabelX();
           this.label1 = new System.Windows.Forms.Label();
           this.panel1 = new System.Windows.Forms.Panel();
           this.panelEx1.SuspendLayout();
           this.SuspendLayout();
           // 
           // panelEx1
           // 
           this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
           this.panelEx1.Controls.Add(this.labelX1);
           this.panelEx1.Controls.Add(this.label1);
           this.panelEx1.Dock = System.Windows.Forms.DockStyle.Top;
           this.panelEx1.Location = new System.Drawing.Point(0, 0);
           this.panelEx1.Name = "panelEx1";
           this.panelEx1.Size = new System.Drawing.Size(453, 61);
           this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
           this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(190)))), ((int)(((byte)(203)))), ((int)(((byte)(228)))));
           this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.White;
           this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
           this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
           this.panelEx1.Style.GradientAngle = 90;
           this.panelEx1.TabIndex = 2;
           // 
           // labelX1
           // 
           this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
           this.labelX1.Font = new System.Drawing.Font("Trebuchet MS", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
           this.labelX1.Image = global::Cost.BLL.Properties.Resources.File_edit;
           this.labelX1.Location = new System.Drawing.Point(0, 0);
           this.labelX1.Name = "labelX1";
           this.labelX1.Size = new System.Drawing.Size(453, 61);
           this.labelX1.TabIndex = 1;
           this.labelX1.Text = "工程文件选项";
           // 
           // label1
           // 
           this.label1.AutoSize = true;
           this.label1.Location = new System.Drawing.Point(52, 13);
           this.label1.Name = "label1";
           this.label1.Size = new System.Drawing.Size(0, 12);
           this.label1.TabIndex = 0;
           // 
           // panel1
           // 
           this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
           this.panel1.Location = new System.Drawing.Point(0, 61);
           this.panel1.Name = "panel1";
           this.panel1.Size = new System.Drawing.Size(453, 209);
           this.panel1.TabIndex = 3;
           // 
           // FrmSettingShow
           // 
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.AutoSize = true;
           this.ClientSize = new System.Drawing.Size(453, 270);
           this.Controls.Add(this.panel1);
           this.Controls.Add(this.panelEx1);
           this.MaximizeBox = false;
           this.MinimizeBox = false;
           this.Name = "FrmSettingShow";
           this.ShowIcon = false;
           this.ShowInTaskbar = false;
           this.Text = "FrmSettingShow";
           this.panelEx1.ResumeLayout(false);
           this.panelEx1.PerformLayout();
           this.ResumeLayout(false);

       }




       }

}
