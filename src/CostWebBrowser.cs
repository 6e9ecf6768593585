/*
 * Hosts one menu item's HTML page in a WinForms browser and binds it to a model object once the
 * page finishes loading. The constructor locks navigation and wires the events; each
 * DocumentCompleted resolves the model type, initialises the page's elements and action buttons,
 * and, when not navigating, fills the page from the object stored in objhash under Idobj. Callers
 * must set objhash and Idobj before a non-navigating page completes.
 */
using System;
using System.Collections.Generic;
using Cost.Model;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Collections;
using Cost.Factory;

namespace Cost.BLL
{
    public class CostWebBrowser : WebBrowser
    {
        /// <summary>
        /// Menu item settings that supply the control name suffix, the model assembly and type
        /// name, and the config passed to button setup and unboxing.
        /// </summary>
        private MenuItemcfg _micfg;
        public bool IsNavigate { get; set; }
        public Object Idobj { get; set; }
        public Cost.IDAL.IActionTemplate Iact { get; set; }
        public SortedList objhash { get; set; }//应该通过sortedlist给控制列表并且精确到IdText的具体实例化的Object
        public CostWebBrowser(MenuItemcfg micfg, bool isNavigate)
        {
            _micfg = micfg;
            IsNavigate = isNavigate;
            this.AllowNavigation = false;
            this.AllowWebBrowserDrop = false;
            this.IsWebBrowserContextMenuEnabled = true;
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Location = new System.Drawing.Point(1, 1);
            this.MinimumSize = new System.Drawing.Size(20, 20);
            this.Name = "web" + _micfg.itemname;
            this.Size = new System.Drawing.Size(354, 419);
            this.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(wbb_DocumentCompleted);
            this.Navigated += new WebBrowserNavigatedEventHandler(wbb_Navigated);
            this.VisibleChanged += new EventHandler(CostWebBrowser_VisibleChanged);
        }
       
        private void CostWebBrowser_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.Focus();
            }
        }
        private void wbb_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Navigation is switched off again after every completed navigation, so a later
            // navigation needs AllowNavigation set back to true first.
            this.AllowNavigation = false;
            this.Focus();
        }
        public void Raisedoccpt()
        {
        }
        //只有一切准备完毕后才可以使用e展开赋值操作
        private void wbb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The model type is reloaded by name on every DocumentCompleted.
            Type t = Assembly.Load(_micfg.modelassembly).GetType(_micfg.assembly);
            HtmlElementInitDo.HtmlElementInit(this, t, IsNavigate);
            HtmlActionBtnInitDo haibid = new HtmlActionBtnInitDo(_micfg, this);



            // A page holding an element with id "father" names, in its "son" attribute, a property
            // to copy from the stored record.
            if (!IsNavigate && this.Document.All["father"] != null)
            {
                string fathername = this.Document.All["father"].GetAttribute("son");
                Object sonobj = objhash[Idobj.ToString()];
                // Iact doubles as a done flag, so the copy runs only until an action is assigned.
                if (Iact == null)
                {
                    Cost.IDAL.IActionTemplate at = DBFactory.CreateAction();
                    // Idobj must parse as an int here, or int.Parse throws.
                    Object fatherobj = at.Load(sonobj.GetType(), int.Parse(Idobj.ToString()));
                    PropertyInfo pi = fatherobj.GetType().GetProperty(fathername, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);
                    object objprameter = pi.GetValue(fatherobj, null);
                    sonobj.GetType().GetProperty(fathername, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).SetValue(sonobj, objprameter, null);
                    this.Iact = at;
                }
            }
            haibid.HtmlActionBtnInit();//初始化动作元素
            // Unboxing runs last, after element and button setup have prepared the document.
            if (!IsNavigate) BoxDo.UnBoxing(this.objhash[Idobj.ToString()], _micfg, this.Document);//拆箱数据到文档
        }

    }
}
