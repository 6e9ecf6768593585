/*
 * Dialog for adding a new record of a menu item. It adds the item's info panel, then the shared
 * UtilityFaceForm.controlfrm when one is set, otherwise a new web content control from ContentCtr.
 * Its title is built from the item text.
 */
using System.Windows.Forms;
using Cost.Model;
using Cost.Utility;
using Cost.BLL;

namespace Cost.BLL 
{
    public class FrmForeign : Form
    {
        public FrmForeign(MenuItemcfg micfg)
            : base()
        {
            InitializeComponent();

            CostPanel pnl = (CostPanel)ContentCtr.getInfoPanel(micfg);
            this.Controls.Add(pnl);
            // A non-null controlfrm is reused as is instead of asking ContentCtr for another
            // control.
            if(UtilityFaceForm.controlfrm==null)
                this.Controls.Add(ContentCtr.getWebContentCtl(micfg,true));
            else
                this.Controls.Add(UtilityFaceForm.controlfrm);
            this.Text = "添加新的" + micfg.itemtext + "记录";
        }
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // 窗体初始化
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(808, 567);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmForeign";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FrmForeign";
            this.ResumeLayout(false);

        }
    }
}
