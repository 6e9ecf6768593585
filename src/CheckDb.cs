/*
 * Compares stored database versions with the versions the application expects and runs an update
 * on a mismatch. The constructor loads all version records into a hashtable keyed by database
 * name. CheckUpdate checks the user and settings databases and CheckTemplate checks the template
 * database, each calling DataUpdate with the matching connection.
 */
using System.Collections;
using System.Windows.Forms;
using Cost.Factory;
using Cost.Model;
using Cost.IDAL;
using Cost.Enum;
namespace Cost.BLL
{
    /// <summary>
    /// 检查数据是否需要更新
    /// 。此类
    /// 只检查数据版本是否升级，而不判断数据是否是高低版本作为判断标准。
    /// </summary>
    public class CheckDb
    {
        private IDbu IDbu;
        private Hashtable hstab;
        public CheckDb()
        {
            IDbu = BsnsFactory.CreateDbu();
            // Keys are database names, and values are Dbu records read by GetVersion and the check
            // methods.
            hstab = BsnsFactory.CreateDbu().GetDbuHash();
        }
        /// <summary>
        /// 获取数据对应的版本号
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetVersion(string name)
        {
            // An unknown name gives an empty string.
            if (hstab.ContainsKey(name))
            {
                Dbu dbu = hstab[name] as Dbu;
                return dbu.dbu_version;
            }
            return "";
        }
        public void CheckUpdate()
        {
            // Each key must exist, because a missing entry becomes null and reading its version
            // then throws.
            this.checku(hstab["sysuser"]);
            this.checks(hstab["sysetting"]);
        }
        public void CheckTemplate()
        {
            this.checktmp(hstab["systmpt"]);
        }
        /// <summary>
        ///  检查用户数据库的版本
        /// </summary>
        private void checku(object obj)
        {
            Dbu dbu = obj as Dbu;
            string ver = BsnsFactory.CreateLoginUser().uVersion;
            if (dbu.dbu_version != ver)
            {
                IDbu.DataUpdate(dbu, ConnEnum.userconn);
            }
        }
        /// <summary>
        /// 检查设置数据库的版本
        /// </summary>
        private void checks(object obj)
        {
            Dbu dbu = obj as Dbu;
            string ver = BsnsFactory.CreateCostNumber().sVersion;
            if (dbu.dbu_version != ver)
            {
                IDbu.DataUpdate(dbu, ConnEnum.cate);
            }
        }

        /// <summary>
        /// 检查模板数据库的版本
        /// </summary>
        private void checktmp(object obj)
        {
            Dbu dbu = obj as Dbu;
            string ver = BsnsFactory.CreateProjectDAL().PjVersion;
            if (dbu.dbu_version != ver)
            {
                IDbu.DataUpdate(dbu, ConnEnum.templ);
            }
        }
    }
}
