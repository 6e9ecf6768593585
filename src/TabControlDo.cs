/*
 * Opens content tabs in the main tab control and clears them. CreateTab resolves a menu
 * configuration from the parent and item names, builds the matching content control and passes it
 * to the tab builder from BsnsFactory. When UtilityFaceForm.IsSelectNew is set, it shows the
 * content in a modal FrmForeign instead. CreateModelTab adds a diagram tab only for names that
 * HasSysreadStr accepts, and RemoveAllTab empties the tab control.
 */
using System;
using System.Collections.Generic;
using Cost.Factory;
using Cost.IDAL;
using Cost.Model;
using System.Windows.Forms;
using Cost.Utility;
using DevComponents.DotNetBar;
using System.Collections;
namespace Cost.BLL
{
    public class TabControlDo
    {
        IBuildTab btab = BsnsFactory.CreateBuildTab();
        MenuItemcfg _micfg;
        public void CreateTab(string imagestr, Control tabControl, ContextMenuStrip cms, string itemName, string itemText, string fatherName, string fatherText)
        {
            // Keeps only the text after the first '_'; a name without '_' is kept whole, because
            // IndexOf then returns -1.
            fatherName = fatherName.Substring(fatherName.IndexOf('_') + 1);
            itemName = itemName.Substring(itemName.IndexOf('_') + 1);
            _micfg = UtilityMenuCfg.getMenuItemcfg(fatherName, itemName);
            _micfg.funtext = fatherText;
            _micfg.itemtext = itemText;
            // Built before the IsSelectNew check, so getControl sees the same flag.
            Control control = this.getControl();

            // In this mode no tab is created: the dialog is shown modally and disposed, and the
            // UtilityFaceForm state is cleared.
            if (UtilityFaceForm.IsSelectNew)
            {
                FrmForeign frm = new FrmForeign(_micfg);
                frm.ShowDialog();
                frm.Dispose();
                UtilityFaceForm.clear();
                return;
            }
            btab.CreatFatherTab(null, cms, control, tabControl, itemName, itemText, fatherName, fatherText);
            control.Show();
        }

        public void CreateModelTab(string imagestr, Control tabControl, ContextMenuStrip cms, string fatherName, string fatherText)
        {
            if (UtilityHtmlOrXmlFace.HasSysreadStr(fatherName))
            {
                Control control = this.getModelControl(fatherName);

                // The suffixes keep the diagram tab's name and text apart from the function tab of
                // the same parent.
                string itemname = fatherName + "model";
                string itemtext = fatherText + "图示";
                btab.CreatFatherTab(null, cms, control, tabControl, itemname, itemtext, fatherName, fatherText);
                control.Show();
            }
        }
        /// <summary>
        /// 当项目关闭的时候调用此方法关闭tab
        /// </summary>
        /// <param name="tabSControl"></param>
        public void RemoveAllTab(Control tabSControl)//删除所有的
        {
            DevComponents.DotNetBar.TabControl tabControl = (DevComponents.DotNetBar.TabControl)tabSControl;
            TabsCollection tabc = tabControl.Tabs;
            IList ilist = new ArrayList();
            // The tabs are copied to a separate list first, so the removal loop does not enumerate
            // the collection it changes.
            foreach (TabItem tab in tabc)
            {
                ilist.Add(tab);
            }
            foreach (TabItem tab in ilist)
            {
                tabc.Remove(tab);
                tabControl.Refresh();
            }
            int i = tabControl.Controls.Count;
        }
        private Control getModelControl(string name)
        {
            return ContentCtr.getModelControl(name);
        }
        private Control getControl()
        {
            // Reuses UtilityFaceForm.controlfrm when it is set, and builds web content otherwise.
            if (UtilityFaceForm.IsSelectNew)
            {
                if (UtilityFaceForm.controlfrm == null)
                    return ContentCtr.getWebContentCtl(_micfg, true);
                else
                    return UtilityFaceForm.controlfrm;
            }
            else
            {
                return ContentCtr.getControl(_micfg);
            }

        }
    }
}
