using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Linq;
using Cost.Enum;
using Cost.Model;
using Cost.Model.Fctn;

namespace Cost.IDAL
{
    /// <summary>
    /// Session-style data access: each call opens the session it needs, closeSession ends it.
    /// </summary>
    public interface IActionTemplate
    {
        /// <summary>When set, the next calls keep working in the session that is already open.</summary>
        bool UserOldSession { set; }
        void Save(object entity);
        void SaveOrUpdate(object entity);
        void Update(object entity);
        void Delete(object entity);
        void Delete(object entity, string keyname, IList ids);
        object Get(Type type, object id);
        object Load(Type type, object id);
        IList LoadAll(Type type);
        /// <summary>Each item is a string[3]: {class name, property, value}.</summary>
        void SonDelete(IList items);
        void closeSession();
    }

    public interface IBox
    {
        IList Boxing(HtmlDocument hdoc, object model);
        void Boxing(HtmlElement tr, HtmlDocument hdoc, object model);
    }

    public interface IUnBox
    {
        object UnBoxing(HtmlDocument hdoc, object entity);
        object UnBoxing(HtmlElementCollection rows, HtmlDocument hdoc, IList entities);
    }

    public interface IAutoBak
    {
        AutoMatismBackUp GetAmbu();
        void SaveAmbuSetting(AutoMatismBackUp ambu);
    }

    public interface IDbu
    {
        Hashtable GetDbuHash();
        void DataUpdate(Dbu dbu, ConnEnum conn);
    }

    public interface ILoginUser
    {
        Hashtable GetLoginHashtable();
        void AddLoginUser(LoginUser user);
        bool DelLoginUser(string username);
        string uVersion { get; }
    }

    public interface IHtmlFace
    {
        string GetHtml(string face);
        string GetHtmlContent(string face);
        string GetHtmlModelContent(string key);
    }

    public interface IBuildTab
    {
        Control CreatFatherTab(string image, ContextMenuStrip cms, Control content, Control tabControl, string itemName, string itemText, string fatherName, string fatherText);
    }

    public interface IValidate
    {
        void Validate(HtmlDocument hdoc, HtmlElement ele, ValidateModel vm);
    }

    public interface ICostNumber
    {
        string sVersion { get; }
    }

    public interface IProjectDAL
    {
        string PjVersion { get; }
        ProjectInfo GetProjectInfo();
    }

    public interface ITmp
    {
        void SaveDataFromTmp(string xlsFilePath, string viewfrm);
    }
}

namespace Cost.IDAL
{
    /// <summary>
    /// Builds the grid of a list view from the item view configuration.
    /// </summary>
    public interface IItemView
    {
        SortedList BingSourceGrid(XElement coloumcollection, MenuItemcfg micfg, SourceGrid.Grid grid, SourceGrid.Cells.Controllers.ControllerBase controller, SortedList objlist);
    }

    /// <summary>
    /// A grid comparer that is told the sort direction before it compares.
    /// </summary>
    public interface IGridCompare : IComparer
    {
        bool Asc { get; set; }
    }
}
