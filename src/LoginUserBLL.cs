/*
 * Keeps two stores of login data. User names and passwords go through an ILoginUser from
 * BsnsFactory, while an XML file at UtilityStore.LoginUserXml lists recent user names as item
 * elements under loginuser. Saving a position moves the name to the front, so reading the file in
 * document order gives the most recent login first. Deleting a user removes the XML entry only
 * when the store reports that the deletion succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Cost.IDAL;
using Cost.Factory;
using Cost.Model;
using Cost.Utility;

namespace Cost.BLL
{
    public class LoginUserBLL
    {
        /// <summary>
        /// 获取最近登陆用户
        /// </summary>
        /// <returns></returns>
        public IList<string> GetLoginUserPosition()
        {
            // Names come back in file order; an item with no name attribute makes the Value read
            // throw NullReferenceException.
            XElement root = XElement.Load(UtilityStore.LoginUserXml);
            IEnumerable<string> IEstr = from xitem in
                                            root.Element("loginuser").Elements("item")
                                        select xitem.Attribute("name").Value;

            return IEstr.ToList<string>();
        }

        /// <summary>
        /// 获取登陆用户密码表
        /// </summary>
        /// <returns></returns>
        public Hashtable  GetHashtable()
        {
            ILoginUser iuser = BsnsFactory.CreateLoginUser();
            return iuser.GetLoginHashtable();
        }


        public void SaveLogin(string username,string pwd)
        {
            LoginUser user = new LoginUser();
            user.username = username;
            user.password = pwd;
            ILoginUser iuser = BsnsFactory.CreateLoginUser();
             iuser.AddLoginUser(user);

        }
        //保存登陆信息
        public void SaveLoginUSerPosition(string username)
        {
            string file = UtilityStore.LoginUserXml;
            XElement root = XElement.Load(file);
            XElement xele = root.Element("loginuser");
            XElement existXItem = null;

            XElement itemele = new XElement("item", new XAttribute("name", username));

            // Any existing entry for the name is removed first, so each name appears once and the
            // new entry goes first; the list is not trimmed here.
            if (HasUserName(username, xele, out existXItem))
            {
                existXItem.Remove();
            }
            xele.AddFirst(itemele);

            // The file is rewritten on every call, even when the name was already first.
            root.Save(file);
        }

        public  bool DelUser(string username)
        {
            ILoginUser iuser = BsnsFactory.CreateLoginUser();
            // When DelLoginUser returns false, the XML entry stays and this method also returns
            // false.
            if (iuser.DelLoginUser(username))
            {
                DelUserLogin(username);
                return true;
            }
            return false;
        }

        public string UVersion
        {
            get {

                // Each read creates a new ILoginUser through the factory.
                ILoginUser iuser = BsnsFactory.CreateLoginUser();
                return iuser.uVersion;
            }
        }

        private void DelUserLogin(string username)
        {
            string file = UtilityStore.LoginUserXml;
            XElement root = XElement.Load(file);
            XElement xele = root.Element("loginuser");
            XElement existXItem = null; ;

            // The file is saved only when a matching entry was found.
            if (HasUserName(username, xele, out existXItem))
            {
                existXItem.Remove();
                root.Save(file);
            }
        }
        private bool HasUserName(string username, XElement xele,out XElement outitem)
        {
            var items = from xitem in
                        xele.Elements("item")
                        where xitem.Attribute("name").Value == username
                        select xitem;
            // The match is exact and case-sensitive, and the first matching item is returned;
            // outitem is null when nothing matches.
            if (items.Count() > 0)
            {
                outitem = items.First();
                return true;
            }
            outitem = null;
            return false;
        }
    }
}
