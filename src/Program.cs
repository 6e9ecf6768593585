/*
 * Starts the program. It checks the databases for updates and then templates, and shows the login
 * dialog. The main window runs only after a successful login. Login checks the name's password, or
 * registers a name it doesn't know yet. The main window builds its menu from the menu config and
 * opens each item as a tab. It also takes open requests raised by forms, and it backs up when it
 * closes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Cost.Utility;

namespace Cost.BLL
{
    public static class Program
    {
        /// <summary>
        /// Windows Forms dialogs and the WebBrowser control need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // Both checks run before the login dialog opens.
            CheckDb check = new CheckDb();
            check.CheckUpdate();
            check.CheckTemplate();
            using (FrmLogin login = new FrmLogin())
            {
                // Every result but OK ends the program. The using block disposes the dialog before
                // the main window starts.
                if (login.ShowDialog() != DialogResult.OK) return;
            }
            Application.Run(new FrmMain());
        }
    }

    /// <summary>
    /// The login dialog: the recent users to pick from, the password checked against the user table.
    /// A name that is not in the table yet is registered with the password given.
    /// </summary>
    public class FrmLogin : Form
    {
        private readonly LoginUserBLL _bll = new LoginUserBLL();
        public ComboBox cbuser = new ComboBox();
        public TextBox txtpwd = new TextBox { UseSystemPasswordChar = true };
        public Label lblmsg = new Label { AutoSize = true };

        public FrmLogin()
        {
            Text = "登录";
            ClientSize = new System.Drawing.Size(300, 130);
            cbuser.Items.AddRange(_bll.GetLoginUserPosition().ToArray());
            if (cbuser.Items.Count > 0) cbuser.SelectedIndex = 0;
            cbuser.SetBounds(80, 10, 200, 21);
            txtpwd.SetBounds(80, 40, 200, 21);
            lblmsg.SetBounds(10, 70, 280, 20);
            Button btnlogin = new Button { Text = "登录" };
            btnlogin.SetBounds(80, 95, 95, 26);
            btnlogin.Click += delegate { Login(); };
            Button btndel = new Button { Text = "删除用户" };
            btndel.SetBounds(185, 95, 95, 26);
            btndel.Click += delegate { DeleteUser(); };
            Controls.AddRange(new Control[] { new Label { Text = "用户", Left = 10, Top = 13, Width = 60 }, cbuser,
                new Label { Text = "密码", Left = 10, Top = 43, Width = 60 }, txtpwd, lblmsg, btnlogin, btndel });
            AcceptButton = btnlogin;
        }

        /// <summary>
        /// An empty name is rejected. A known name must match its stored password. A name not in
        /// the table passes, and SaveLogin stores it with the password that was typed.
        /// </summary>
        public bool Login()
        {
            string username = cbuser.Text.Trim();
            if (username.Length == 0)
            {
                lblmsg.Text = "请输入用户名";
                return false;
            }
            Hashtable users = _bll.GetHashtable();
            // The table maps a user name to a password string.
            if (users.ContainsKey(username) && (string)users[username] != txtpwd.Text)
            {
                lblmsg.Text = "密码错误";
                return false;
            }
            _bll.SaveLogin(username, txtpwd.Text);
            _bll.SaveLoginUSerPosition(username);
            // Setting DialogResult closes the modal dialog and gives Main the OK it waits for.
            DialogResult = DialogResult.OK;
            return true;
        }

        public bool DeleteUser()
        {
            string username = cbuser.Text.Trim();
            if (!_bll.DelUser(username))
            {
                lblmsg.Text = "没有这个用户";
                return false;
            }
            // Items.Remove does nothing when the typed name isn't in the list.
            cbuser.Items.Remove(username);
            cbuser.Text = "";
            lblmsg.Text = "已删除" + username;
            return true;
        }
    }

    /// <summary>
    /// The main window: a menu from the menu config, whose items open their content in tabs,
    /// and the project name. Backs up on closing, as the backup setting says.
    /// </summary>
    public class FrmMain : Form
    {
        public DevComponents.DotNetBar.TabControl tabcontrol = new DevComponents.DotNetBar.TabControl { Dock = DockStyle.Fill };
        public MenuStrip menu = new MenuStrip();
        private readonly TabControlDo _tabdo = new TabControlDo();

        public FrmMain()
        {
            Text = "Cost";
            Size = new System.Drawing.Size(1024, 700);
            UtilityMainFrm.PjName.Dock = DockStyle.Bottom;
            UtilityMainFrm.PjName.Text = new ProjectInfoBLL().getPjInfo().pjif_name;
            foreach (XElement father in UtilityMenuCfg.MenuCfg.Elements("father"))
            {
                string fname = (string)father.Attribute("name"), ftext = (string)father.Attribute("text");
                ToolStripMenuItem fitem = new ToolStripMenuItem(ftext) { Name = "menu_" + fname };
                fitem.Click += delegate { _tabdo.CreateModelTab(null, tabcontrol, null, fname, ftext); };
                foreach (XElement item in father.Elements("item"))
                {
                    string iname = (string)item.Attribute("name"), itext = (string)item.Attribute("text");
                    ToolStripMenuItem mi = new ToolStripMenuItem(itext) { Name = "menu_" + iname };
                    // iname, itext, fname and ftext are declared inside the loops, so each handler
                    // keeps the values of its own item.
                    mi.Click += delegate { OpenItem(iname, itext, fname, ftext); };
                    fitem.DropDownItems.Add(mi);
                }
                menu.Items.Add(fitem);
            }
            // The static event holds this form; FormClosed removes the handler before running the
            // backup.
            UtilityFaceForm.BtnRaised += OpenItem;
            Controls.Add(tabcontrol);
            Controls.Add(UtilityMainFrm.PjName);
            Controls.Add(menu);
            MainMenuStrip = menu;
            FormClosed += delegate { UtilityFaceForm.BtnRaised -= OpenItem; new AutoBakBLL().BackUp(); };
        }

        public void OpenItem(string iname, string itext, string fname, string ftext)
        {
            // The "menu_" prefix matches the Name given to the menu items.
            _tabdo.CreateTab(null, tabcontrol, null, "menu_" + iname, itext, "menu_" + fname, ftext);
        }

        /// <summary>Opens the item of that name, wherever it stands in the menu.</summary>
        public void OpenItem(string itemname)
        {
            // Searches items under every father and takes the first match; if there is no match,
            // nothing happens.
            XElement item = UtilityMenuCfg.MenuCfg.Descendants("item").FirstOrDefault(i => (string)i.Attribute("name") == itemname);
            if (item != null)
                OpenItem(itemname, (string)item.Attribute("text"), (string)item.Parent.Attribute("name"), (string)item.Parent.Attribute("text"));
        }
    }
}
