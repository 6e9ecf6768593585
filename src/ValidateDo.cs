/*
 * Validates input in a WinForms-hosted HTML page by running a fixed sequence of validator kinds
 * against its elements. One overload reflects over a model type named in menu configuration and
 * checks each element whose name matches a property. The other overload checks a single element.
 * Both share vlmsg: they reset its flag to true, each validator clears it on failure, and the
 * first failure returns false with its details left in vlmsg.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using Cost.Factory;
using Cost.Enum;
using Cost.IDAL;
using Cost.Model;

namespace Cost.BLL
{
    public class ValidateDo
    {
        private HtmlElement _currentValEle = null;//当前验证不通过的html元素
        public ValidateModel vlmsg { get; set; }
        /// <summary>
        /// Run order of the checks, fixed by the constructor: required first, then regex, length,
        /// int, double, customer id.
        /// </summary>
        private List<ValidateEnum> validatelist = new List<ValidateEnum>();

        public ValidateDo()
        {
            vlmsg = new ValidateModel();
            validatelist.Add(ValidateEnum.VALRQUIRED);
            validatelist.Add(ValidateEnum.VALREGEX);
            validatelist.Add(ValidateEnum.VALSTRINGLENGTH);
            validatelist.Add(ValidateEnum.VALINT);
            validatelist.Add(ValidateEnum.VALDOUBLE);
            validatelist.Add(ValidateEnum.VALCUSTOMERID);
        }
        /// <summary>
        /// 针对html页
        /// </summary>
        public bool HtmlVaildate(HtmlDocument hdoc,MenuItemcfg menitcfg)
        {
            // The model type's public properties decide which page elements get validated.
            Type type = Assembly.Load(menitcfg.modelassembly).GetType(menitcfg.assembly); 
            vlmsg.valflag = true;//初始化为true
            PropertyInfo[] properInfo = type.GetProperties();
            foreach (PropertyInfo prop in properInfo)//验证条件(源于业务数据的设计)
            {
                string name = prop.Name;
                // Properties with no matching element in the page are skipped.
                HtmlElement currentHtmlElement = hdoc.All[name];
                _currentValEle = currentHtmlElement;
                if (currentHtmlElement != null)
                {
                    foreach (ValidateEnum current in validatelist)
                    {
                        IValidate validate = ValidateFactory.CreateVaildate(current);
                        validate.Validate(hdoc, currentHtmlElement, vlmsg);
                        if (vlmsg.valflag == false)
                        {
                            return false;//有一个验证没通过就跳出方法
                        }
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// 针对单个html元素
        /// </summary>
        public bool HtmlVaildate(HtmlDocument hdoc,HtmlElement element)
        {
            // Reset so that a failure left from an earlier call does not fail this one at once.
            vlmsg.valflag = true;
            foreach (ValidateEnum current in validatelist)
            {
                IValidate validate = ValidateFactory.CreateVaildate(current);
                validate.Validate(hdoc, element, vlmsg);
                if (vlmsg.valflag == false)
                {
                    return false;//有一个验证没通过就跳出方法
                }
            }
            return true;
        }
    }
}
