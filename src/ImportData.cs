/*
 * Import dialog for one menu item, keyed by its viewfrm value. The template link lets the user
 * pick a folder, asks before overwriting, and writes an .xls template named after viewfrm there.
 * The choose link opens an .xls file, passes it to the temp store to save under viewfrm, and
 * closes the dialog with OK.
 */
using System.Windows.Forms;
using Cost.Model;
using Cost.IDAL;
using Cost.Factory;
using System.IO;
using Cost.Utility;

namespace Cost.BLL 
{
    public class ImportData :Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel lkdown;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.LinkLabel lkchoose;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private  void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lkdown = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.lkchoose = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // 导入数据label
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "导入数据";
            // 
            // 下载模板:label
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(35, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "下载模板";
            // 
            // “模板”超级链接label
            // 
            this.lkdown.AutoSize = true;
            this.lkdown.Location = new System.Drawing.Point(95, 57);
            this.lkdown.Name = "lkdown";
            this.lkdown.Size = new System.Drawing.Size(29, 12);
            this.lkdown.TabIndex = 2;
            this.lkdown.TabStop = true;
            this.lkdown.Text = "模板";
            this.lkdown.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkdown_LinkClicked);
            // 
            // 模板中红色部分为必填项label
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(130, 57);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(137, 12);
            this.label3.TabIndex = 3;
            this.label3.Text = "模板中红色部分为必填项";
            // 
            // “选择数据文件”超级链接label
            // 
            this.lkchoose.AutoSize = true;
            this.lkchoose.Location = new System.Drawing.Point(95, 27);
            this.lkchoose.Name = "lkchoose";
            this.lkchoose.Size = new System.Drawing.Size(77, 12);
            this.lkchoose.TabIndex = 4;
            this.lkchoose.TabStop = true;
            this.lkchoose.Text = "选择数据文件";
            this.lkchoose.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lkchoose_LinkClicked);
            // 
            // ImportData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(358, 96);
            this.Controls.Add(this.lkchoose);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lkdown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "导入数据";
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private System.ComponentModel.IContainer components = null;
        private MenuItemcfg _micfg;
        public ImportData(MenuItemcfg mtc)
            : base()
        {
            _micfg = mtc;
            InitializeComponent();
        }

        private void lkdown_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShellFolderBrowser folderBrowser = new ShellFolderBrowser();
            folderBrowser.BrowseFlags = BrowseFlags.ShowDirectory | BrowseFlags.ShowFiles;
            
            string wj = ".xls";
            
            // Cancelling the folder dialog writes nothing.
            if (folderBrowser.ShowDialog())
            {
                string savePath = folderBrowser.FolderPath;
                // For example, folder C:\T and viewfrm "abc" give C:\T\abc.xls.
                savePath = Path.Combine(savePath, _micfg.viewfrm + wj);
                if (File.Exists(savePath))
                {
                    // Answering No keeps the existing file; Yes falls through to FileMode.Create,
                    // which truncates it before the template is written.
                    if (MessageBox.Show(savePath + "已经存在,是否覆盖", "提示", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }
                }

                FileStream fs = new FileStream(savePath, FileMode.Create, FileAccess.Write);
                UtilityHtmlOrXmlFace.GetTemplate(_micfg.viewfrm, fs);
               
            }
        }

        private void lkchoose_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            FileDialog openfile = new OpenFileDialog();
            openfile.Filter = "(*.xls)|*.xls";
            if (openfile.ShowDialog() == DialogResult.OK)
            {
                BsnsFactory.CreateTmp().SaveDataFromTmp(openfile.FileName,_micfg .viewfrm );
                // Setting DialogResult before Close means a caller using ShowDialog sees OK only
                // once SaveDataFromTmp has returned.
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
