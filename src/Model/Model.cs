using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Cost.Model
{
    /// <summary>
    /// One menu entry of the menu configuration: which page, model type and mappers it uses.
    /// </summary>
    public class MenuItemcfg
    {
        public string itemname { get; set; }
        public string itemtext { get; set; }
        public string funtext { get; set; }
        public string face { get; set; }
        public string box { get; set; }
        public string unbox { get; set; }
        public string modelassembly { get; set; }
        public string assembly { get; set; }
        public string viewfrm { get; set; }
        /// <summary>"web" for an HTML form, "view" for a grid view, "setting" for a settings page.</summary>
        public string content { get; set; }
    }

    public class BoxReturn
    {
        public bool Ok { get; set; }
        public string Message { get; set; }
        public object ReturnObj { get; set; }
    }

    /// <summary>
    /// The message strip shown under a form: green for success, red for an error.
    /// </summary>
    public class CostPanel : Panel
    {
        private Label _label = new Label();

        public CostPanel()
        {
            Dock = DockStyle.Bottom;
            Height = 24;
            _label.Dock = DockStyle.Fill;
            Controls.Add(_label);
        }

        public string Message
        {
            get { return _label.Text; }
        }

        public void SetMsg(bool ok, string msg)
        {
            _label.ForeColor = ok ? Color.Green : Color.Red;
            _label.Text = msg;
        }

        public void SetMsg(bool ok, IList msglist)
        {
            string msg = "";
            foreach (object item in msglist)
            {
                msg += (msg.Length > 0 ? "; " : "") + item;
            }
            SetMsg(ok, msg);
        }
    }

    public class LoginUser
    {
        public int id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }

    /// <summary>
    /// A row of the version table: the version a database was last brought up to.
    /// </summary>
    public class Dbu
    {
        public int id { get; set; }
        public string dbu_name { get; set; }
        public string dbu_version { get; set; }
    }

    public class ValidateModel
    {
        public bool valflag { get; set; }
        public string errmsg { get; set; }
    }
}

namespace Cost.Model.Fctn
{
    public class AutoMatismBackUp
    {
        public int id { get; set; }
        public bool unlock { get; set; }
        public string targetpath { get; set; }
        public int maxcount { get; set; }
        public int daybak { get; set; }
    }

    public class ProjectInfo
    {
        public int id { get; set; }
        public string pjif_uqid { get; set; }
        public string pjif_name { get; set; }
    }
}
