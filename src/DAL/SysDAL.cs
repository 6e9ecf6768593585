using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cost.Enum;
using Cost.IDAL;
using Cost.Model;
using Cost.Model.Fctn;
using Cost.Utility;

namespace Cost.DAL
{
    /// <summary>The backup settings, one record in the settings database.</summary>
    public class AutoBakDAL : IAutoBak
    {
        private readonly SqliteDb _db = new SqliteDb(UtilityStore.DbFile(ConnEnum.cate));

        public AutoMatismBackUp GetAmbu()
        {
            IList all = _db.All(typeof(AutoMatismBackUp));
            return all.Count > 0 ? (AutoMatismBackUp)all[0] : new AutoMatismBackUp { maxcount = 5, daybak = 1, targetpath = "" };
        }

        public void SaveAmbuSetting(AutoMatismBackUp ambu)
        {
            ambu.id = 1;
            _db.Run(() => { _db.Remove(typeof(AutoMatismBackUp), 1); _db.Insert(ambu); });
        }
    }

    /// <summary>The version table, in the user database: one Dbu record per database name.</summary>
    public class DbuDAL : IDbu
    {
        private readonly SqliteDb _db = new SqliteDb(UtilityStore.DbFile(ConnEnum.userconn));

        public Hashtable GetDbuHash()
        {
            Hashtable hash = new Hashtable();
            foreach (Dbu dbu in _db.All(typeof(Dbu))) hash[dbu.dbu_name] = dbu;
            // A database never brought up to a version yet has no record: its version is empty.
            foreach (string name in new[] { "sysuser", "sysetting", "systmpt" })
                if (!hash.ContainsKey(name)) hash[name] = new Dbu { dbu_name = name, dbu_version = "" };
            return hash;
        }

        /// <summary>Brings the database of the connection up to the version this program expects: creates its file and tables.</summary>
        public void DataUpdate(Dbu dbu, ConnEnum conn)
        {
            new SqliteDb(UtilityStore.DbFile(conn)).CreateTables(conn == ConnEnum.userconn ? new[] { typeof(Dbu), typeof(LoginUser) }
                : conn == ConnEnum.cate ? new[] { typeof(AutoMatismBackUp) } : new[] { typeof(ProjectInfo) });
            dbu.dbu_version = conn == ConnEnum.userconn ? new LoginUserDAL().uVersion
                : conn == ConnEnum.cate ? new CostNumberDAL().sVersion : new ProjectDAL().PjVersion;
            if (_db.Exists(dbu)) _db.Replace(dbu);
            else _db.Insert(dbu);
        }
    }

    /// <summary>Users and their passwords, in the user database.</summary>
    public class LoginUserDAL : ILoginUser
    {
        private readonly SqliteDb _db = new SqliteDb(UtilityStore.DbFile(ConnEnum.userconn));

        public string uVersion { get { return "1.0"; } }

        public Hashtable GetLoginHashtable()
        {
            Hashtable hash = new Hashtable();
            foreach (LoginUser u in _db.All(typeof(LoginUser))) hash[u.username] = u.password;
            return hash;
        }

        public void AddLoginUser(LoginUser user)
        {
            LoginUser old = _db.All(typeof(LoginUser)).Cast<LoginUser>().FirstOrDefault(u => u.username == user.username);
            if (old != null)
            {
                user.id = old.id;
                _db.Replace(user);
            }
            else _db.Insert(user);
        }

        public bool DelLoginUser(string username)
        {
            LoginUser old = _db.All(typeof(LoginUser)).Cast<LoginUser>().FirstOrDefault(u => u.username == username);
            if (old == null) return false;
            _db.Remove(typeof(LoginUser), old.id);
            return true;
        }
    }

    public class CostNumberDAL : ICostNumber
    {
        public string sVersion { get { return "1.0"; } }
    }

    /// <summary>The open project's information, in the template database.</summary>
    public class ProjectDAL : IProjectDAL
    {
        public string PjVersion { get { return "1.0"; } }

        public ProjectInfo GetProjectInfo()
        {
            SqliteDb db = new SqliteDb(UtilityStore.DbFile(ConnEnum.templ));
            IList all = db.All(typeof(ProjectInfo));
            if (all.Count > 0) return (ProjectInfo)all[0];
            // The project gets its lasting id, which names its backup folder, when first opened.
            ProjectInfo pinfo = new ProjectInfo { pjif_uqid = Guid.NewGuid().ToString("N"), pjif_name = UtilityStore.getDbName() };
            db.Insert(pinfo);
            return pinfo;
        }
    }

    /// <summary>The form pages: a face name is a file under data/face.</summary>
    public class HtmlFaceDAL : IHtmlFace
    {
        public string GetHtml(string face)
        {
            return Path.Combine(UtilityStore.DataDir, "face", face + ".htm");
        }

        public string GetHtmlContent(string face)
        {
            return File.ReadAllText(GetHtml(face));
        }

        public string GetHtmlModelContent(string key)
        {
            return File.ReadAllText(Path.Combine(UtilityStore.DataDir, "face", "model", key + ".htm"));
        }
    }

    /// <summary>Opens a content control in a tab of the main tab control, or selects its tab when open.</summary>
    public class BuildTab : IBuildTab
    {
        public Control CreatFatherTab(string image, ContextMenuStrip cms, Control content, Control tabControl, string itemName, string itemText, string fatherName, string fatherText)
        {
            DevComponents.DotNetBar.TabControl tc = (DevComponents.DotNetBar.TabControl)tabControl;
            DevComponents.DotNetBar.TabItem tab = tc.Tabs[itemName];
            if (tab != null) tc.Tabs.Remove(tab);
            tab = tc.CreateTab(itemText);
            tab.Name = itemName;
            tab.Tag = fatherName;
            tab.AttachedControl.ContextMenuStrip = cms;
            Form form = content as Form;
            if (form != null)
            {
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
            }
            content.Dock = DockStyle.Fill;
            tab.AttachedControl.Controls.Add(content);
            // The message panel goes last: the screens find it as their container's last control.
            tab.AttachedControl.Controls.Add(new CostPanel());
            return tab.AttachedControl;
        }
    }
}
