/*
 * Turns web-form data in the embedded browser into model objects and back, and stores them. Each
 * method builds its helpers from the menu configuration: an IBox or IUnBox named by the config
 * and, for saves, a model instance created by reflection from the configured assembly and type
 * name. Boxing fills that instance from the HtmlDocument, or one instance per table row element.
 * An IActionTemplate from DBFactory then saves, saves-or-updates or updates it. Exceptions raised
 * inside each method's try block are reported through BoxReturn, with Ok set to false and Message
 * set to the exception text, instead of being thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cost.Model;
using System.Windows.Forms;
using Cost.IDAL;
using System.Reflection;
using Cost.Factory;
using Cost.Utility;

namespace Cost.BLL
{
    public class BoxDo
    {
        /// <summary>
        /// Creates one model object from the whole document, stores it with Save, and returns the
        /// box's list in ReturnObj; the session is closed once Save has run, even if it threw.
        /// </summary>
        public static BoxReturn Boxing(MenuItemcfg micfg,HtmlDocument hdoc)
        {
            BoxReturn boxReturn = new BoxReturn();
            try
            {
                //从配置表中装配0 这里就可以换不同的数据库了
                IBox box = DBFactory.CreateBox(micfg.box);

                //取出在webbroser 文档中的dataform 并转换进实体
                object dataform = Assembly.Load(micfg.modelassembly).CreateInstance(micfg.assembly);
                // The box writes the form values into dataform itself; the list it returns is
                // handed back to the caller unchanged.
                IList list = box.Boxing(hdoc, dataform);

                IActionTemplate act = DBFactory.CreateAction();
                try { act.Save(dataform); }
                finally { act.closeSession(); }

                boxReturn.Ok = true;
                boxReturn.ReturnObj = list;
                return boxReturn;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                boxReturn.Ok = false;
                boxReturn.Message = msg;
                return boxReturn;
            }
        }

        /// <summary>
        /// Same flow as the Boxing overload above, but the filled object is stored through
        /// SaveOrUpdate instead of Save.
        /// </summary>
        public static BoxReturn BoxingSaveorUpdate(MenuItemcfg micfg, HtmlDocument hdoc)
        {
            BoxReturn boxReturn = new BoxReturn();
            try
            {
                //从配置表中装配0 这里就可以换不同的数据库了
                IBox box = DBFactory.CreateBox(micfg.box);

                //取出在webbroser 文档中的dataform 并转换进实体
                object dataform = Assembly.Load(micfg.modelassembly).CreateInstance(micfg.assembly);
                IList list = box.Boxing(hdoc, dataform);

                IActionTemplate act = DBFactory.CreateAction();
                try { act.SaveOrUpdate(dataform); }
                finally { act.closeSession(); }

                boxReturn.Ok = true;
                boxReturn.ReturnObj = list;
                return boxReturn;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                boxReturn.Ok = false;
                boxReturn.Message = msg;
                return boxReturn;
            }
        }

        /// <summary>
        /// 装箱并保存
        /// </summary>
        /// <returns></returns>
        public static BoxReturn Boxing(MenuItemcfg micfg, HtmlDocument hdoc, IList trList)
        {
            BoxReturn boxReturn = new BoxReturn();
            try
            {
                //从配置表中装配0 这里就可以换不同的数据库了
                IBox box = DBFactory.CreateBox(micfg.box);

                //取出在webbroser 文档中的dataform 并转换进实体
                ArrayList alist = new ArrayList();
                object dataobj;
                // A fresh model instance is made for each row element; reusing one object would
                // put the same reference in every list entry, so only the last row's values would
                // be stored.
                foreach (HtmlElement tr in trList)
                {

                    dataobj = Assembly.Load(micfg.modelassembly).CreateInstance(micfg.assembly);
                    box.Boxing(tr, hdoc, dataobj);
                    alist.Add(dataobj);
                }

                IActionTemplate act = DBFactory.CreateAction();
                // The whole list goes to a single Save call, and no ReturnObj is set on success.
                try { act.Save(alist); }
                finally { act.closeSession(); }

                boxReturn.Ok = true;
                return boxReturn;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                boxReturn.Ok = false;
                boxReturn.Message = msg;
                return boxReturn;
            }
        }

        /// <summary>
        /// 装箱并保存或更新
        /// </summary>
        /// <returns></returns>
        public static BoxReturn Boxing(MenuItemcfg micfg, HtmlDocument hdoc, IList trList, object idval)
        {
            BoxReturn boxReturn = new BoxReturn();
            // These reads happen before the try, so if the document has no element named content,
            // the exception reaches the caller instead of becoming a failed BoxReturn. father
            // names the parent-key property and sonid names the row-key property on the model.
            string idname = hdoc.All["content"].GetAttribute("father");
            string colname = hdoc.All["content"].GetAttribute("sonid");

            // Maps each row element whose object has no key yet to that object, so the keys can be
            // written back into the document after saving.
            Hashtable ht = new Hashtable();
            try
            {
                //从配置表中装配0 这里就可以换不同的数据库了
                IBox box = DBFactory.CreateBox(micfg.box);

                //取出在webbroser 文档中的dataform 并转换进实体
                ArrayList alist = new ArrayList();
                object dataobj;
                Type t;
                foreach (HtmlElement tr in trList)
                {

                    dataobj = Assembly.Load(micfg.modelassembly).CreateInstance(micfg.assembly);
                    t = dataobj.GetType();
                    // The parent key idval is set on every row before boxing. GetProperty with
                    // DeclaredOnly finds only properties declared on the model type itself; if
                    // none matches it returns null, the SetValue call throws, and the method
                    // returns Ok = false.
                    t.GetProperty(idname, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).SetValue(dataobj, idval, null);
                    box.Boxing(tr, hdoc, dataobj);
                    object fidval = t.GetProperty(colname, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).GetValue(dataobj, null);
                    // A null key, or one whose text is 0, marks a new row: a row boxed with key 0
                    // is recorded, while one with key 12 is treated as existing.
                    if (fidval == null || (fidval.ToString() == "0"))//如果是新增，把id取出来，给hdoc赋值
                    {
                        
                        ht.Add(tr, dataobj);
                    }
                    alist.Add(dataobj);
                }

                IActionTemplate act = DBFactory.CreateAction();
                try { act.SaveOrUpdate(alist); }
                finally { act.closeSession(); }

                //把原来newid填回去
                PropertyInfo pinfo = null;
                object colval;
                foreach (HtmlElement trKey in ht.Keys)
                {
                    dataobj = ht[trKey];
                    // Every object comes from the same configured type, so the property lookup is
                    // done once and reused.
                    if(pinfo==null)
                        pinfo = dataobj.GetType().GetProperty(colname, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    colval = pinfo.GetValue(dataobj,null);
                    // The row's first child holds, in its eleid attribute, the id of the document
                    // element that carries the row key; that element's value attribute receives
                    // the key the object holds after SaveOrUpdate.
                    string localid = trKey.FirstChild.GetAttribute("eleid");
                    hdoc.All[localid].SetAttribute("value", colval.ToString());
                }

                boxReturn.Ok = true;

                return boxReturn;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                boxReturn.Ok = false;
                boxReturn.Message = msg;
                return boxReturn;
            }
        }


        /// <summary>
        /// 装箱修改
        /// </summary>
        /// <returns></returns>
        public static BoxReturn Boxing(MenuItemcfg micfg, CostWebBrowser wbows, object updateobj)
        {
            BoxReturn boxReturn = new BoxReturn();
            HtmlDocument hdoc = wbows.Document;
            try
            {
                //从配置表中装配0 这里就可以换不同的数据库了
                IBox box = DBFactory.CreateBox(micfg.box);

                // No new instance is made here: the caller's existing object is overwritten with
                // the form values and then updated.
                object dataform = updateobj;

                IList list = box.Boxing(hdoc, dataform);

                IActionTemplate act = null;
                // The browser's own action object is used when it has one, so the update goes
                // through the same action as other work on that browser, and its session is not
                // closed here; a session made here is closed here.
                if(wbows.Iact != null)
                {
                    act = wbows.Iact;
                }
                else
                {
                    act = DBFactory.CreateAction();
                }
                try { act.Update(dataform); }
                finally { if (wbows.Iact == null) act.closeSession(); }


                boxReturn.ReturnObj = list;
                boxReturn.Ok = true;
                return boxReturn;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                boxReturn.Ok = false;
                boxReturn.Message = msg;
                return boxReturn;
            }
        }

        /// <summary>
        /// 拆箱
        /// </summary>
        /// <returns></returns>
        public static BoxReturn UnBoxing(Object entity, MenuItemcfg micfg, HtmlDocument hdoc)
        {
            BoxReturn boxReturn = new BoxReturn();
            try
            {
                //从配置表中装配0 这里就可以换不同的数据库了
                IUnBox ubox = DBFactory.CreateUnBox(micfg.unbox);

                // The unboxer writes the entity's values into the document, and whatever it
                // returns is handed back in ReturnObj.
                object servForRet = ubox.UnBoxing(hdoc, entity);

                boxReturn.Ok = true;
                boxReturn.ReturnObj = servForRet;
                return boxReturn;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                boxReturn.Ok = false;
                boxReturn.Message = msg;
                return boxReturn;
            }
        }

        /// <summary>
        /// 拆箱
        /// </summary>
        /// <returns></returns>
        public static BoxReturn UnBoxing(IList entity, MenuItemcfg micfg, HtmlDocument hdoc)
        {
            BoxReturn boxReturn = new BoxReturn();
            try
            {
                //从配置表中装配0 这里就可以换不同的数据库了
                IUnBox ubox = DBFactory.CreateUnBox(micfg.unbox);

                // A null or empty child list becomes a failure whose Message is this exception's
                // text.
                if (entity == null || entity.Count == 0)
                {
                    throw new Exception("子表没有数据");
                }
                // Rows are taken as the children of the first child of the content element and
                // paired with the entity list.
                object servForRet = ubox.UnBoxing(hdoc.All["content"].FirstChild.Children, hdoc,entity);

                boxReturn.Ok = true;
                boxReturn.ReturnObj = servForRet;
                return boxReturn;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                boxReturn.Ok = false;
                boxReturn.Message = msg;
                return boxReturn;
            }
        }
    }
}
