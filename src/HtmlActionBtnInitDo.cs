/*
 * Wires the action buttons of an entry page shown in a CostWebBrowser to handlers, and can rebuild
 * the page's content table as a multi-row grid. Initialization registers each button by type in
 * btnhash and shows or hides it by whether a record is loaded (Idobj) and whether pages open in
 * new windows. The grid handlers share the row count, selected cell and highlighted row, and they
 * read a row's index from the span in its first cell, which equals the row's tbody position. Saves
 * run validation, then BoxDo boxing, then SetSaveMessage; header-and-detail saves box the header
 * first, then its rows.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Cost.Model;
using Cost.Utility;
using Cost.IDAL;
using Cost.Factory;
using System.Reflection;
using System.Linq;

namespace Cost.BLL
{
    /// <summary>
    /// One instance serves one page. It keeps the menu configuration and browser from the
    /// constructor and holds the page's grid and save state in its fields, so all the handlers
    /// attached by HtmlActionBtnInit share that state.
    /// </summary>
    public class HtmlActionBtnInitDo
    {
        /// <summary>
        /// Maps each button's InitData type to its element. DisplayBtn and HiddenBtn look buttons
        /// up here, so they silently ignore a type that was never registered.
        /// </summary>
        Hashtable btnhash = new Hashtable();
        /// <summary>
        /// 元素缓存，用来缓存封装好的元素
        /// </summary>
        Hashtable _tempsave = new Hashtable();

        /// <summary>
        /// Number of data rows in the grid. Because the header row sits at tbody index 0, it is
        /// also the tbody index of the last data row. CreateTr numbers new rows from it, and AddRow
        /// and DelRow change it by one.
        /// </summary>
        int _multCount;
        /// <summary>
        /// Set only while SaveLook runs Save, so that ShowNewBrowser skips opening a fresh page
        /// after a new record is saved.
        /// </summary>
        bool _savelook;
        /// <summary>
        /// Set by SetSaveMessage on a successful save; SaveLook reads and clears it to decide
        /// whether to open the view.
        /// </summary>
        bool _saveflag;
        /// <summary>
        /// Selected cell as row and column. The row is the tbody index read from the row's number
        /// span, and the column is the cell's col attribute; -1 means nothing is selected.
        /// </summary>
        int[] _selCell = { -1, -1 };
        /// <summary>
        /// Tbody index of the row whose first cell is highlighted; while it is -1, DelRow does
        /// nothing.
        /// </summary>
        int _preRowIndex = -1;

        /// <summary>
        /// True once the page has been switched to the grid, which makes Save route to MultSave;
        /// SingleInsert clears it.
        /// </summary>
        bool _isMult;
        /// <summary>
        /// True only during the grid build started by HtmlActionBtnInit.
        /// </summary>
        bool _isFatherFirst;
        /// <summary>
        /// Set when the page has a father element; Save then goes through FatherSonSave.
        /// </summary>
        bool _isFatherSon;

        /// <summary>
        /// 主子表时存储要删除的子表元素
        /// </summary>
        IList DelEleList = new ArrayList();

        /// <summary>
        /// Menu configuration passed to the BoxDo calls and to ContentCtr when panels, views and
        /// new browsers are fetched.
        /// </summary>
        MenuItemcfg _micfg;
        /// <summary>
        /// Browser holding the page. Its Idobj (the key of the loaded record, null for a new one)
        /// and objhash (cached records by key string) drive paging, saving and button visibility.
        /// </summary>
        CostWebBrowser _wbb;

        #region 构造函数
        /// <summary>
        /// Only stores the configuration and browser; no handler is attached until
        /// HtmlActionBtnInit is called, which reads the browser's current Document.
        /// </summary>
        public HtmlActionBtnInitDo(MenuItemcfg micfg, CostWebBrowser wbb)
        {
            _wbb = wbb;
            _micfg = micfg;
        }
        #endregion

        #region 静态元素初始化
        /// <summary>
        /// 操作按钮初始化
        /// </summary>
        public void HtmlActionBtnInit()
        {
            // Only INPUT elements inside actcontrol whose InitType is actbtn are treated as
            // buttons. Without an actcontrol element, no handler is attached and btnhash stays
            // empty, so later show and hide calls do nothing. The father check runs after the
            // buttons are registered because MultInstert shows and hides them through btnhash.
            HtmlDocument hdoc = _wbb.Document;
            //非主子表情况下从动态删除的后台会导入部分元素所以要删去
            HtmlElement actele = hdoc.All["actcontrol"];
            if (actele != null)
            {
                HtmlElementCollection inputEles = actele.GetElementsByTagName("INPUT");

                foreach (HtmlElement inputEle in inputEles)
                {
                    string val = inputEle.GetAttribute("InitType");
                    if (val == "actbtn")
                    {
                        ActBtnInit(inputEle);
                    }
                }
            }

            if (hdoc.All["father"] != null)
            {

                // A header-and-detail page gets its grid at once. _isFatherFirst is true only for
                // the duration of this call, so during this build CreateTr skips the
                // myreplaceTexts script for columns after the first.
                _isFatherSon = true;
                _isFatherFirst = true;
                MultInstert(null, null);
                _isFatherFirst = false;
            }
        }
        /// <summary>
        /// 按钮静态初始化
        /// </summary>
        /// <param name="element"></param>
        private void ActBtnInit(HtmlElement element)
        {
            // The button type comes from the InitData attribute. It is added to btnhash before the
            // visibility calls below because they look it up there; Hashtable.Add throws
            // ArgumentException if two buttons carry the same type.
            string btntype = element.GetAttribute(UtilityEle.InputInitData);
            HtmlDocument document = _wbb.Document;

            btnhash.Add(btntype, element);
            switch (btntype)
            {
                // The DOWN button runs Up, and the UP button runs Down. Both paging buttons are
                // shown only when a record is loaded and pages do not open in new windows.
                case UtilityEle.DOWN:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, Up);
                    if (_wbb.Idobj != null && !UtilityFaceForm.IsSelectNew)
                    {
                        DisplayBtn(btntype, document);
                    }
                    else
                        HiddenBtn(btntype, document);
                    break;
                case UtilityEle.UP:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, Down);
                    if (_wbb.Idobj != null && !UtilityFaceForm.IsSelectNew)
                    {
                        DisplayBtn(btntype, document);
                    }
                    else
                        HiddenBtn(btntype, document);
                    break;

                case UtilityEle.SAVE:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, Save);
                    break;
                // SAVELOOK and VIEW are hidden in new-window mode; otherwise they keep the
                // visibility the page gives them.
                case UtilityEle.SAVELOOK:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, SaveLook);
                    if (UtilityFaceForm.IsSelectNew)
                    {
                        HiddenBtn(btntype, document);
                    }
                    break;
                case UtilityEle.UPDATE:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, Update);
                    break;
                case UtilityEle.VIEW:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, ItemView);
                    if (UtilityFaceForm.IsSelectNew)
                    {
                        HiddenBtn(btntype, document);
                    }
                    break;
                // NEW, CLEAR and MULTINSERT are shown only for a new record (Idobj null); NEW and
                // CLEAR both run Clear.
                case UtilityEle.NEW:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, Clear);
                    if (_wbb.Idobj != null)
                    {
                        HiddenBtn(btntype, document);
                    }
                    else
                        DisplayBtn(btntype, document);
                    break;
                // PRINT is always hidden, and DELETE gets no handler.
                case UtilityEle.PRINT:
                    HiddenBtn(btntype, document);
                    break;
                case UtilityEle.DELETE:
                    break;
                // The row buttons start hidden; MultInstert shows AddRow, DelRow and SingleInsert
                // when the grid is built.
                case UtilityEle.DELROW:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, DelRow);
                    HiddenBtn(btntype, document);
                    break;
                case UtilityEle.ADDROW:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, AddRow);
                    HiddenBtn(btntype, document);
                    break;
                case UtilityEle.SINGLEINSERT:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, SingleInsert);
                    HiddenBtn(btntype, document);
                    break;
                case UtilityEle.MULTINSERT:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, MultInstert);
                    if (_wbb.Idobj != null)
                    {
                        HiddenBtn(btntype, document);
                    }
                    else
                        DisplayBtn(btntype, document);
                    break;
                case UtilityEle.CLEAR:
                    element.AttachEventHandler(UtilityEle.Events.MOUSECLICK, Clear);
                    if (_wbb.Idobj != null)
                    {
                        HiddenBtn(btntype, document);
                    }
                    else
                        DisplayBtn(btntype, document);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves to the record before the current one in objhash's key order, wrapping from the
        /// first key to the last. Keys are strings, so the order is text order: with keys "1", "10"
        /// and "2", the record before "2" is "10". The key must parse as an int because the record
        /// is reloaded by that id, unpacked into the page, and the session is then closed; finally
        /// the panel message is reset.
        /// </summary>
        private void Up(object sender, EventArgs e)
        {
            SortedList hobj = _wbb.objhash;
            object key = _wbb.Idobj;
            object resultKey = null;
            int resultKeyIndex = hobj.IndexOfKey(key.ToString());
            // Example: at index 0 the previous key is GetKey(Count - 1), which is index 2 when
            // there are three keys.
            if (resultKeyIndex - 1 == -1)
            {
                resultKey = hobj.GetKey(hobj.Count - 1);
            }
            else
            {
                resultKey = hobj.GetKey(resultKeyIndex - 1);
            }
            _wbb.Idobj = resultKey;
            object resultObj = hobj[resultKey.ToString()];
            IActionTemplate action = DBFactory.CreateAction();
            // The cached object only supplies the type; the data shown comes from this fresh Get.
            object obj = action.Get(resultObj.GetType(), int.Parse(resultKey.ToString()));
            BoxDo.UnBoxing(obj, _micfg, _wbb.Document);
            action.closeSession();
            OrigingPnl();
        }
        /// <summary>
        /// Mirror of Up: moves to the next key, wrapping from the last key back to index 0, then
        /// reloads and shows that record the same way.
        /// </summary>
        private void Down(object sender, EventArgs e)
        {

            SortedList hobj = _wbb.objhash;
            object key = _wbb.Idobj;
            object resultKey = null;
            int resultKeyIndex = hobj.IndexOfKey(key.ToString());
            // Example: with three keys, the key after index 2 is index 0.
            if (resultKeyIndex + 1 == hobj.Count)
            {
                resultKey = hobj.GetKey(0);
            }
            else
            {
                resultKey = hobj.GetKey(resultKeyIndex + 1);
            }
            _wbb.Idobj = resultKey;
            object resultObj = hobj[resultKey.ToString()];
            IActionTemplate action = DBFactory.CreateAction();
            object obj = action.Get(resultObj.GetType(), int.Parse(resultKey.ToString()));
            BoxDo.UnBoxing(obj, _micfg, _wbb.Document);
            action.closeSession();
            OrigingPnl();
        }

        /// <summary>
        /// Runs Save with _savelook set, so saving a new record does not replace the page with a
        /// blank one. It then opens the view only if SetSaveMessage reported success. _savelook is
        /// reset right after Save, before ItemView runs.
        /// </summary>
        private void SaveLook(object sender, EventArgs e)
        {
            _saveflag = false;
            _savelook = true;
            Save(sender, e);
            _savelook = false;
            if (_saveflag)
            {
                _saveflag = false;
                ItemView(sender, e);
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void Save(object sender, EventArgs e)
        {
            // Header-and-detail pages take precedence over the plain grid; only single-record
            // pages are validated and boxed here.
            if (_isFatherSon)
            {
                FatherSonSave();
            }
            else if (_isMult)
            {
                MultSave(null, null);
            }
            else
            {
                ValidateDo vd = new ValidateDo();
                CostPanel cpnl = findPanel();
                if (vd.HtmlVaildate(_wbb.Document, _micfg))
                {
                    BoxReturn br = new BoxReturn();
                    // An existing record is boxed together with its cached object from objhash, as
                    // an update; a new one is boxed from the document alone.
                    if (_wbb.Idobj != null)
                    {
                        object oldObj = _wbb.objhash[_wbb.Idobj.ToString()];
                        br = BoxDo.Boxing(_micfg, _wbb, oldObj);
                    }
                    else
                        br = BoxDo.Boxing(_micfg, _wbb.Document);
                    SetSaveMessage(br, cpnl);
                }
                else
                {
                    // If validation fails, nothing is boxed and the validator's message is shown.
                    cpnl.SetMsg(false, vd.vlmsg.errmsg);
                }
            }
        }

        /// <summary>
        /// Replaces the page with a fresh one through ShowNewBrowser; the returned panel is not
        /// used.
        /// </summary>
        private void Clear(object sender, EventArgs e)
        {
            ShowNewBrowser();
        }

        /// <summary>
        /// Validates the page, then boxes it from the document alone with BoxingSaveorUpdate,
        /// whether or not a record is loaded, and reports through SetSaveMessage.
        /// </summary>
        private void Update(object sender, EventArgs e)
        {
            ValidateDo vd = new ValidateDo();
            CostPanel cpnl = findPanel();
            if (vd.HtmlVaildate(_wbb.Document, _micfg))
            {
                BoxReturn br = new BoxReturn();
                br = BoxDo.BoxingSaveorUpdate(_micfg, _wbb.Document);
                SetSaveMessage(br, cpnl);


            }
            else
            {
                cpnl.SetMsg(false, vd.vlmsg.errmsg);
            }
        }
        /// <summary>
        /// 主子表子表保存或更新
        /// </summary>
        private void MultSave(object idval, ArrayList alist)
        {
            // With idval null (a plain grid save from Save), the rows are collected by
            // MultSaveVaildate. With idval set (from FatherSonSave), alist already holds the
            // validated rows and is boxed under that header. When no row has content, alist stays
            // empty and nothing is boxed or reported.
            ValidateDo vd = new ValidateDo();
            CostPanel cpnl = findPanel();
            if (alist == null)
            {
                alist = new ArrayList();
            }
            bool isValid = true;
            if (idval == null)
            {
                isValid = MultSaveVaildate(cpnl, vd, alist);
            }
            if (isValid && alist.Count > 0)
            {
                BoxReturn br = new BoxReturn();
                if (idval == null)
                    br = BoxDo.Boxing(_micfg, _wbb.Document, alist);
                else
                {
                    // Detail rows are boxed with a configuration built from the content table's
                    // InitModel and InitData attributes, keeping the menu's box and unbox
                    // settings, and are linked to idval.
                    MenuItemcfg tmi = new MenuItemcfg();
                    tmi.box = _micfg.box;
                    tmi.unbox = _micfg.unbox;
                    tmi.modelassembly = _wbb.Document.All["content"].GetAttribute("InitModel");
                    tmi.assembly = _wbb.Document.All["content"].GetAttribute("InitData");

                    br = BoxDo.Boxing(tmi, _wbb.Document, alist, idval);
                    // When boxing the rows of a new header fails, idval is deleted through a
                    // separate action session, and the failure message is still shown below.
                    if (!br.Ok && _wbb.Idobj == null)
                    {
                        IActionTemplate action = DBFactory.CreateAction();
                        action.Delete(idval);
                        action.closeSession();
                    }
                }


                SetSaveMessage(br, cpnl);
            }

        }
        /// <summary>
        /// 保存或更新前的检查
        /// </summary>
        /// <param name="cpnl">上下控件</param>
        /// <param name="valdo">验证器</param>
        private bool MultSaveVaildate(CostPanel cpnl, ValidateDo valdo, ArrayList alist)
        {
            // Scans the grid's tbody and skips the header row at index 0. Rows without content are
            // skipped; rows with content have each cell's element validated. The first failing
            // element shows its message and stops the whole scan with false. Rows that pass are
            // appended to alist in grid order, so on failure alist may already hold earlier rows.
            HtmlDocument hdoc = _wbb.Document;
            HtmlElement gcEle = hdoc.All["content"];
            HtmlElement gcTableEle = gcEle.FirstChild;

            bool allValid = true;
            //累积变量，用来表示行数
            int accu = 0;
            foreach (HtmlElement trEle in gcTableEle.Children)
            {
                if (accu == 0)
                {
                    accu++;
                }
                else
                {
                    bool isValidate = MultSaveValidateRowNull(trEle);
                    if (isValidate)
                    {
                        foreach (HtmlElement tdEle in trEle.Children)
                        {

                            // Each cell's eleid attribute names the element it holds, so the
                            // element is found by id among the cell's children.
                            string eleid = tdEle.GetAttribute("eleid");
                            HtmlElement eleitem = tdEle.Children[eleid];
                            if (!valdo.HtmlVaildate(hdoc, eleitem))
                            {
                                cpnl.SetMsg(false, valdo.vlmsg.errmsg);
                                allValid = false;
                                break;
                            }
                        }
                        if (!allValid)
                            break;
                        //验证通过的行才保存到内存对象中
                        if (alist != null)
                        {
                            alist.Add(trEle);
                        }
                    }
                }
            }

            return allValid;

        }
        /// <summary>
        /// 主子表验证是否内容全空
        /// </summary>
        private bool MultSaveValidateSonNull()
        {
            // Returns true as soon as one data row has content by MultSaveValidateRowNull's rules.
            // It returns false when the tbody has only the header or every row is empty.
            bool hasInput = false;
            HtmlDocument hdoc = _wbb.Document;
            HtmlElement gcEle = hdoc.All["content"];
            HtmlElement gcTableEle = gcEle.FirstChild;
            int accu = 0;
            foreach (HtmlElement trEle in gcTableEle.Children)
            {
                if (accu == 0)
                {
                    accu++;
                }
                else
                {
                    hasInput = MultSaveValidateRowNull(trEle);
                    if (hasInput)
                        break;
                }
            }
            return hasInput;
        }

        /// <summary>
        /// Returns true when the row holds input and false when it counts as empty. A cell counts
        /// when its value is non-empty and either a cue is set and the value is not that cue with
        /// iscue yes, or the type is neither burnnum nor dateform, or it is dateform with an empty
        /// default attribute. Example: a row holding only a burnnum value and a dateform whose
        /// default attribute is set counts as empty.
        /// </summary>
        private bool MultSaveValidateRowNull(HtmlElement trEle)
        {
            bool hasInput = false;
            foreach (HtmlElement tdEle in trEle.Children)
            {
                string eleid = tdEle.GetAttribute("eleid");
                HtmlElement eleitem = tdEle.Children[eleid];
                string val = eleitem.GetAttribute("value");
                //判断是否有输入
                if (val != "")
                {
                    string iettype = eleitem.GetAttribute("InitType");
                    string cue = eleitem.GetAttribute("cue");
                    // A value equal to the cue with iscue yes is not counted. Any other value in
                    // an element with a cue counts at once, without the type checks below.
                    if (!string.IsNullOrEmpty(cue))
                    {
                        string iscue = eleitem.GetAttribute("iscue");
                        if ((val == cue) && (iscue == "yes"))
                        {
                            continue;
                        }
                        else
                        {
                            hasInput = true;
                            break;
                        }

                    }
                    if ((iettype != "burnnum") && (iettype != "dateform"))
                    {
                        hasInput = true;
                        break;
                    }
                    else
                    {
                        if (iettype == "dateform")
                        {
                            string defVal = eleitem.GetAttribute("default");

                            if (defVal == "")
                            {
                                hasInput = true;
                                break;
                            }
                        }
                    }
                }
            }
            return hasInput;
        }
        /// <summary>
        /// 当存在主子表时保存
        /// </summary>
        private void FatherSonSave()
        {
            // Header-and-detail save. It validates the header fields, requires at least one detail
            // row with content, and validates and collects the detail rows. It then boxes the
            // header and, on success, passes the first returned object to MultSave as the parent
            // of the rows, or else shows the failure. Each failing check returns before anything
            // is boxed.
            ValidateDo vd = new ValidateDo();
            CostPanel cpnl = findPanel();
            if (vd.HtmlVaildate(_wbb.Document, _micfg))
            {
                if (!MultSaveValidateSonNull())
                {
                    cpnl.SetMsg(false, "子表没有数据!");
                    return;
                }
                ArrayList rowAlist = new ArrayList();
                // The rows collected in rowAlist are the ones MultSave boxes later.
                if (!MultSaveVaildate(cpnl, vd, rowAlist))
                    return;

                BoxReturn br = new BoxReturn();
                // For an existing record, the header is boxed against its cached object, and once
                // that succeeds the detail rows queued by DelRow are deleted with DelSon.
                if (_wbb.Idobj != null)
                {
                    object oldObj = _wbb.objhash[_wbb.Idobj.ToString()];
                    br = BoxDo.Boxing(_micfg, _wbb, oldObj);
                    if (br.Ok) DelSon();
                }
                else
                {

                    br = BoxDo.Boxing(_micfg, _wbb.Document);
                    //主子表的子表保存时，先要设置外键的数据

                    HtmlElement contentEle = _wbb.Document.All["content"];
                    // For a new header, fatherid names the property that holds its key. The key is
                    // read from the first returned object, and the object is reloaded by that key,
                    // so MultSave links the rows to the loaded object rather than the boxed one.
                    string fname = contentEle.GetAttribute("fatherid");
                    //不支持复合主键的子表
                    if (br.Ok)
                    {
                        object fatherObj = ((IList)br.ReturnObj)[0];
                        object fatherKey = fatherObj.GetType().GetProperty(fname, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).GetValue(fatherObj, null);
                        IActionTemplate actemp = DBFactory.CreateAction();
                        ((IList)br.ReturnObj)[0] = actemp.Load(fatherObj.GetType(), fatherKey);
                        actemp.closeSession();
                    }
                }
                if (br.Ok)
                {
                    object idval = ((IList)br.ReturnObj)[0];
                    MultSave(idval, rowAlist);
                }
                else
                {
                    cpnl.SetMsg(false, br.Message);
                }
            }
            else
            {
                cpnl.SetMsg(false, vd.vlmsg.errmsg);
            }
        }
        /// <summary>
        /// 保存后设置消息
        /// </summary>
        /// <param name="br"></param>
        /// <param name="cpnl"></param>
        private void SetSaveMessage(BoxReturn br, CostPanel cpnl)
        {
            // Success sets _saveflag for SaveLook. A new record (Idobj null) reports on the panel
            // that ShowNewBrowser returns, because the page may be replaced; an existing record
            // reports on the current panel. Failure shows BoxReturn's message.
            if (br.Ok)
            {
                _saveflag = true;
                if (_wbb.Idobj == null)
                {

                    CostPanel cstpnl = ShowNewBrowser();
                    cstpnl.SetMsg(true, "保存成功");
                }
                else
                {
                    cpnl.SetMsg(true, "保存成功");
                }
            }
            else
            {
                cpnl.SetMsg(false, br.Message);
            }
        }
        /// <summary>
        /// 当改变新在新窗口打开时，需要调用
        /// </summary>
        private CostPanel ShowNewBrowser()
        {
            // In new-window mode, the page's parent form is closed first. A new browser is created
            // and shown unless SaveLook is running. The menu's info panel is returned in both
            // cases so callers can write a message to it.
            CostPanel costPanel = ContentCtr.getInfoPanel(_micfg) as CostPanel;
            if (UtilityFaceForm.IsSelectNew)
            {
                Form f = _wbb.Parent as Form;
                f.Close();
            }
            if (!_savelook)
            {
                CostWebBrowser webb = ContentCtr.getWebContentCtl(_micfg, true) as CostWebBrowser;
                UtilityContent.ShowBrowser(webb, costPanel, _wbb);
            }
            return costPanel;
        }
        #endregion

        #region 动态元素初始化
        /// <summary>
        /// 删除选中行
        /// </summary>
        private void DelRow(object sender, EventArgs e)
        {
            // DelRow acts only after a cell has been focused, which sets _preRowIndex. The row's
            // key is queued and its totle fields are zeroed before the deletrow script removes it,
            // because both steps read the row.
            if (_preRowIndex == -1)
                return;
            HtmlDocument hdoc = _wbb.Document;
            HtmlElement gcEle = hdoc.All["content"];
            int rowNum = _selCell[0];
            //判断是否是主子表，是否有选中行，是否子表的格子不是主键格子

            //当是主主表时删除子表元素要保存起来
            if (_isFatherSon)
            {
                // Only header-and-detail pages queue the row, using the element held in its first
                // cell.
                SaveDelSon(gcEle.FirstChild.Children[rowNum].FirstChild);
            }
            AfterDelTotle(gcEle.FirstChild.Children[rowNum]);
            hdoc.InvokeScript("deletrow", new object[] { UtilityEle.ScriptArg(gcEle), rowNum });
            // Rows after the deleted one move up one position, so their number spans are rewritten
            // to match. Example: with 10 rows and row 4 deleted, the rows now at indexes 4 to 9
            // get labels 4 to 9. Deleting the last row needs no relabelling.
            if (_multCount != rowNum)
            {
                HtmlElementCollection coll = gcEle.FirstChild.Children;

                for (int i = rowNum; i < _multCount; i++)
                {
                    coll[i].FirstChild.Children[1].InnerText = i.ToString();
                }
            }
            // The selection is cleared because the selected row no longer exists; the column in
            // _selCell[1] is kept.
            _preRowIndex = -1;
            _selCell[0] = -1;
            _multCount--;
            OrigingPnl();

        }
        /// <summary>
        /// Queues a detail row for deletion when its first cell holds a non-empty value. The entry
        /// is a string array of the content table's InitData, the element id with any row suffix
        /// removed, and the value. Example: eleid "code.4" is queued as "code". Rows whose first
        /// value is empty are not queued.
        /// </summary>
        private void SaveDelSon(HtmlElement tdEle)
        {
            string eleid = tdEle.GetAttribute("eleid");
            string djh = tdEle.Children[eleid].GetAttribute("value");
            //判断是不是空值
            if (djh != "")
            {
                HtmlDocument hdoc = _wbb.Document;
                //这个类在创建连接时才真正确定对应的子表
                string sonClass = hdoc.All["content"].GetAttribute("InitData");
                int ix = eleid.LastIndexOf('.');
                if (ix != -1)
                {
                    eleid = eleid.Substring(0, ix);
                }
                string[] delEntry = { sonClass, eleid, djh };
                DelEleList.Add(delEntry);
            }
        }

        /// <summary>
        /// Sends all queued detail deletions to SonDelete in one call and empties the queue, so a
        /// later save does not send them again.
        /// </summary>
        private void DelSon()
        {
            IActionTemplate actTemplate = DBFactory.CreateAction();
            actTemplate.SonDelete(DelEleList);
            actTemplate.closeSession();
            DelEleList.Clear();
        }
        /// <summary>
        /// 当为删除的行计算运算的数，累加金额版
        /// </summary>
        /// <param name="trEle"></param>
        private void AfterDelTotle(HtmlElement trEle)
        {
            // Sets each field that has a non-empty totle attribute to 0 and raises its onkeyup, so
            // handlers on that event run with the value 0 before the row is removed.
            HtmlElementCollection tdEles = trEle.Children;
            foreach (HtmlElement item in tdEles)
            {
                string eleid = item.GetAttribute("eleid");
                //取出实际元素
                HtmlElement gceleitem = item.Children[eleid];
                if (gceleitem != null && gceleitem.GetAttribute("totle") != "")
                {
                    gceleitem.SetAttribute("value", "0");
                    gceleitem.RaiseEvent("onkeyup");
                }

            }
        }
        /// <summary>
        /// Appends one row after the last. CreateTr numbers it from _multCount before the count is
        /// raised, so with 10 rows the new one gets label 11 and tbody index 11.
        /// </summary>
        private void AddRow(object sender, EventArgs e)
        {
            HtmlDocument hdoc = _wbb.Document;
            HtmlElement gcele = hdoc.All["content"];
            CreateTr(gcele.FirstChild, 1);
            _multCount++;
            OrigingPnl();
        }
        /// <summary>
        /// Shows the menu's view form in the info panel through UtilityContent, then calls Show on
        /// it.
        /// </summary>
        private void ItemView(object sender, EventArgs e)
        {
            FrmView viewCont = ContentCtr.getViewContent(_micfg) as FrmView;
            Panel pnl = ContentCtr.getInfoPanel(_micfg) as Panel;

            UtilityContent.ShowFrmView(_wbb, pnl, viewCont);
            viewCont.Show();

        }
        /// <summary>
        /// 单列表显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SingleInsert(object sender, EventArgs e)
        {
            // Returns to the single-record form by navigating to HTML generated for the menu, and
            // resets all grid state: selection, highlight, row count and grid mode.
            HtmlFaceDo hfacedo = new HtmlFaceDo();
            _wbb.AllowNavigation = true;
            _wbb.Navigate(hfacedo.GetHtml(_micfg));
            _preRowIndex = -1;
            _selCell[0] = -1;
            _selCell[1] = -1;
            _multCount = 0;
            _isMult = false;
            OrigingPnl();
        }

        /// <summary>
        /// 多列表显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MultInstert(object sender, EventArgs e)
        {
            // Builds the grid. It shows the row buttons and hides MultInsert, marks the content
            // table with mult y, and builds a new tbody holding the header row plus GetRowCount
            // data rows. It then removes the old body through the deletbody script and appends the
            // new one. CreateTr runs before _multCount is set, so row numbering starts from the
            // count held before the call, which is 0 on a fresh instance.
            _isMult = true;

            HtmlDocument hdoc = _wbb.Document;
            DisplayBtn(UtilityEle.SINGLEINSERT, hdoc);
            DisplayBtn(UtilityEle.ADDROW, hdoc);
            DisplayBtn(UtilityEle.SINGLEINSERT, hdoc);
            DisplayBtn(UtilityEle.DELROW, hdoc);
            HiddenBtn(UtilityEle.MULTINSERT, hdoc);
            HtmlElement contentdiv = hdoc.All["contentdiv"];
            //取消滚动条
            contentdiv.SetAttribute("className", null);

            HtmlElement gcElement = hdoc.All["content"];
            gcElement.SetAttribute("mult", "y");
            gcElement.SetAttribute("className", "multtable");
            gcElement.SetAttribute("border", "1");
            HtmlElement dataTab = hdoc.CreateElement("tbody");
            HtmlElement trele = getTrheadElement();
            dataTab.AppendChild(trele);
            IList objlist;
            int count = GetRowCount(hdoc, out objlist);
            CreateTr(dataTab, count);
            hdoc.InvokeScript("deletbody", new object[] { UtilityEle.ScriptArg(gcElement) });
            gcElement.AppendChild(dataTab);
            _multCount = count;
            // Detail records are filled in only after the rows exist, because unboxing writes into
            // them.
            BindFatherSon(hdoc, objlist);
            OrigingPnl();
        }
        /// <summary>
        /// 创建多元素显示的行列
        /// </summary>
        private void CreateTr(HtmlElement tbodyEle, int rowcount)
        {
            // Creates rowcount rows from the template elements under multsetting's elesettting,
            // one cell per template. Each cell gets a col index and the eleid of its element. The
            // first cell also gets a span holding trnum + 1, which equals the row's tbody index
            // after the header; focus, delete and copy all read this span.
            HtmlDocument hdoc = _wbb.Document;
            HtmlElement multset = hdoc.All["multsetting"];
            HtmlElement eleset = multset.Children["elesettting"];
            HtmlElementCollection coll = eleset.Children;
            for (int i = 0; i < rowcount; i++)
            {
                HtmlElement newtr = hdoc.CreateElement("tr");

                int trnum = _multCount + i; ;
                int childNum = 0;
                foreach (HtmlElement hel in coll)
                {
                    HtmlElement newtd = hdoc.CreateElement("td");
                    HtmlElement newEle = getElement(hel, hdoc, trnum);
                    // Every grid element gets the copy hotkey handler and the selection handler.
                    newEle.KeyDown += newEle_KeyDown;
                    newEle.Focusing += eleitem_Focusing;
                    newtd.AppendChild(newEle);

                    newtd.SetAttribute("col", childNum.ToString());
                    newtd.SetAttribute("eleid", newEle.GetAttribute("id"));//标记元素编号，在下面元素的index事件中要用到
                    if (childNum == 0)
                    {
                        HtmlElement spanAdd = hdoc.CreateElement("span");
                        spanAdd.InnerText = (trnum + 1).ToString();
                        newtd.AppendChild(spanAdd);
                    }
                    else if (!_isFatherFirst)
                    {
                        // Columns after the first run the myreplaceTexts script on the new
                        // element, except while _isFatherFirst is set.
                        hdoc.InvokeScript("myreplaceTexts", new object[] { UtilityEle.ScriptArg(newEle) });
                    }
                    childNum++;
                    newtr.AppendChild(newtd);
                }
                tbodyEle.AppendChild(newtr);
            }
        }
        /// <summary>
        /// 单元素焦点事件
        /// </summary>
        private void eleitem_Focusing(object sender, HtmlElementEventArgs e)
        {
            // The focused element's parent is its cell, and the cell's parent is its row. The
            // column is updated on every focus. The row highlight changes only when focus moves to
            // another row, and the row is taken from the number span in the first cell.
            HtmlElement eleitem = sender as HtmlElement;
            HtmlElement tdEle = eleitem.Parent;
            HtmlElement trEle = tdEle.Parent;
            string idex = tdEle.GetAttribute("col");
            _selCell[1] = int.Parse(idex);

            string rowIndex = trEle.FirstChild.Children[1].InnerText;
            //这两个判断用来单元格处在同一行
            if (rowIndex == _selCell[0].ToString())
                return;
            _selCell[0] = int.Parse(rowIndex);

            // Highlights the new row's first cell and clears the highlight on the previous row,
            // found by its tbody index in _preRowIndex.
            trEle.FirstChild.Style = "background-color:#B7B7B7";
            if (_preRowIndex != -1)
            {
                HtmlElement preTdEle = trEle.Parent.Children[_preRowIndex].FirstChild;
                preTdEle.Style = "";
            }
            _preRowIndex = _selCell[0];
        }
        /// <summary>
        /// 获得多表显示时的表格行数
        /// </summary>
        /// <param name="hdoc"></param>
        /// <returns></returns>
        private int GetRowCount(HtmlDocument hdoc, out IList reobjlist)
        {
            // The grid has at least 10 rows. For a loaded header-and-detail record, the father
            // element's son attribute names the property holding the detail list, which is
            // returned through reobjlist; 14 details give 14 rows and 3 details give 10. A new
            // record, a missing father element or a null list gives 10 rows and a null list.
            if (_wbb.Idobj == null)
            {
                reobjlist = null;
                return 10;
            }
            HtmlElement fatherEle = hdoc.All["father"];
            object obj = _wbb.objhash[_wbb.Idobj.ToString()];
            if (fatherEle == null)
            {
                reobjlist = null;
                return 10;
            }
            string sonName = fatherEle.GetAttribute("son");
            object sonObj = obj.GetType().GetProperty(sonName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public).GetValue(obj, null);
            if (sonObj == null)
            {
                reobjlist = null;
                return 10;
            }
            reobjlist = (IList)sonObj;
            int count = reobjlist.Count;
            if (count > 10)
            {
                return count;
            }
            return 10;
        }
        /// <summary>
        /// 获得表头
        /// </summary>
        /// <returns></returns>
        private HtmlElement getTrheadElement()
        {
            // Builds the header row from multsetting's headname and headimage texts. Both are
            // split on '|' and read by the same index, so headimage needs at least as many parts
            // as headname. The first column gets an empty cell above the cells that carry the row
            // numbers.
            HtmlDocument hdoc = _wbb.Document;
            HtmlElement multset = hdoc.All["multsetting"];
            HtmlElement headles = multset.Children["headname"];
            HtmlElement imageles = multset.Children["headimage"];
            string headstr = headles.InnerText;
            string imgstr = imageles.InnerText;

            string[] arrHead = headstr.Split('|');
            string[] arrImg = imgstr.Split('|');
            HtmlElement trEle = hdoc.CreateElement("tr");
            for (int i = 0; i < arrHead.Length; i++)
            {
                HtmlElement tdEle = hdoc.CreateElement("td");
                string imageName = arrImg[i];
                if (i == 0)
                {
                    trEle.AppendChild(tdEle);
                }
                else
                {
                    HtmlElement imgEle;
                    // An image part whose text is null means the column has no image.
                    if (imageName != "null")
                    {
                        imgEle = hdoc.CreateElement("image");
                        imgEle.SetAttribute("src", "images/" + imageName);
                        tdEle.AppendChild(imgEle);
                    }
                    HtmlElement labEle = hdoc.CreateElement("label");
                    labEle.SetAttribute("for", "textinput");
                    labEle.InnerText = arrHead[i];
                    tdEle.AppendChild(labEle);
                    //判断是否包含*
                    if (arrHead[i].IndexOf('*') != -1)
                    {
                        //*不要
                        labEle.InnerText = arrHead[i].Substring(0, arrHead[i].IndexOf('*'));
                        // A '*' in a head name is cut from the label and shown as a separate em.
                        // Example: the name "Qty*" gives the label "Qty" followed by an em "*".
                        // Any text after the first '*' is dropped.
                        HtmlElement ema = hdoc.CreateElement("em");
                        ema.InnerText = "*";
                        tdEle.AppendChild(ema);
                    }
                    trEle.AppendChild(tdEle);
                }
            }
            return trEle;
        }
        /// <summary>
        /// 获得元素，同时在元素中创建字典然后添加属性
        /// </summary>
        /// <param name="hel"></param>
        /// <param name="hdoc"></param>
        private HtmlElement getElement(HtmlElement hel, HtmlDocument hdoc, int trnum)
        {
            // Copies a template element: it creates the same tag and applies the template's
            // attribute text, a ';'-separated list of key:value pairs. An event pair attaches a
            // handler through the addEvent script using two comma parts, readonly sets readonly,
            // options adds a first option and then one per comma value, and any other key is set
            // as an attribute.
            HtmlElement newEle = hdoc.CreateElement(hel.TagName);

            string eleAttribute = hel.GetAttribute("attribute");
            string[] arrAttribute = eleAttribute.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            string id = "";
            bool isFirst = false;
            for (int i = 0; i < arrAttribute.Length; i++)
            {
                string strAttr = arrAttribute[i];
                if (strAttr != "")
                {
                    string[] keyVal = strAttr.Split(':');

                    switch (keyVal[0])
                    {
                        case "event":
                            string[] arrEvts = keyVal[1].Split(',');
                            hdoc.InvokeScript("addEvent", new object[] { arrEvts[0], arrEvts[1], UtilityEle.ScriptArg(newEle) });
                            break;
                        case "readonly":
                            newEle.SetAttribute("readonly", "true");
                            break;
                        //多表时会遇见被禁用了的元素     
                        case "options":
                            HtmlElement oel = hdoc.CreateElement("option");
                            oel.Style = "color:#c0c0c0;";
                            oel.InnerText = "请选择";
                            newEle.AppendChild(oel);
                            string[] arrOp = keyVal[1].Split(',');
                            for (int opIndex = 0; opIndex < arrOp.Length; opIndex++)
                            {
                                HtmlElement opEle = hdoc.CreateElement("option");
                                opEle.SetAttribute("value", arrOp[opIndex]);
                                opEle.InnerText = arrOp[opIndex];
                                newEle.AppendChild(opEle);
                            }
                            break;
                        default:
                            newEle.SetAttribute(keyVal[0], keyVal[1]);
                            break;
                    }
                    id = newEle.GetAttribute("id");
                    string initType = newEle.GetAttribute("InitType");
                    // Init types run once, after the first pair that leaves InitType non-empty;
                    // pairs after it are applied after initialization. InitType may list several
                    // types separated by '|', and each runs in order.
                    if (initType != "" && !isFirst)
                    {
                        isFirst = true;
                        string[] arrType = initType.Split('|');
                        int countType = arrType.Count();
                        for (int typeIndex = 0; typeIndex < countType; typeIndex++)
                        {
                            initType = arrType[typeIndex];
                            switch (initType)
                            {
                                case "select":
                                    HtmlElement element;
                                    //这两个用来缓存元素，加快页面的生成速度
                                    if (_tempsave.ContainsKey(id))
                                    {
                                        // select copies the options of the page element with the
                                        // same id; that element is cached in _tempsave by id after
                                        // the first lookup.
                                        element = _tempsave[id] as HtmlElement;
                                    }
                                    else
                                    {
                                        element = hdoc.All[id];
                                        _tempsave.Add(id, element);
                                    }
                                    HtmlElementCollection collop = element.GetElementsByTagName("option");
                                    foreach (HtmlElement opEle in collop)
                                    {
                                        HtmlElement nopEle = hdoc.CreateElement("option");
                                        string opStyle = opEle.Style;
                                        if (!string.IsNullOrEmpty(opStyle))
                                        {
                                            nopEle.Style = opStyle;
                                        }
                                        nopEle.SetAttribute("value", opEle.GetAttribute("value"));
                                        nopEle.InnerText = opEle.InnerText;
                                        newEle.AppendChild(nopEle);
                                    }
                                    break;
                                case "burnnum":
                                    // burnnum sets UtilityMember.IsFirst for row 0 only, and sets
                                    // IsMultNum around HtmlElementInit before clearing it again.
                                    if (trnum == 0)
                                    {
                                        UtilityMember.IsFirst = true;
                                    }
                                    else
                                    {
                                        UtilityMember.IsFirst = false;
                                    }
                                    UtilityMember.IsMultNum = true;
                                    //检测编码元素第一个值是否能显示
                                    newEle.SetAttribute(keyVal[0], keyVal[1]);
                                    HtmlElementInitDo.HtmlElementInit(initType, newEle, hdoc);
                                    UtilityMember.IsMultNum = false;
                                    break;
                                default:
                                    newEle.SetAttribute(keyVal[0], keyVal[1]);
                                    HtmlElementInitDo.HtmlElementInit(initType, newEle, hdoc);
                                    break;
                            }
                        }
                    }
                }
            }
            // Example: the template id amount becomes amount.3 in row 3, while row 0 keeps the
            // template id. SaveDelSon strips this suffix again.
            if (trnum != 0)
            {
                newEle.SetAttribute("id", id + "." + trnum);
            }
            return newEle;
        }
        /// <summary>
        /// 绑定主子表的主表数据
        /// </summary>
        /// <param name="hdoc"></param>
        private void BindFatherSon(HtmlDocument hdoc, IList objlist)
        {
            // Runs when the page has a father element or a detail list was found. The list is
            // unboxed into the grid using a configuration built from the content table's InitModel
            // and InitData and the menu's unbox setting, and totals are then recomputed.
            if (hdoc.All["father"] != null || objlist != null)
            {
                MenuItemcfg mic = new MenuItemcfg();
                mic.unbox = _micfg.unbox;
                mic.modelassembly = _wbb.Document.All["content"].GetAttribute("InitModel");
                mic.assembly = _wbb.Document.All["content"].GetAttribute("InitData");

                BoxDo.UnBoxing(objlist, mic, hdoc);

                //这里对金额总版进行修改
                tdSumRise(hdoc);

            }

        }

        /// <summary>
        /// 在生成子表时触发金额总版事件
        /// </summary>
        /// <param name="hdoc"></param>
        private void tdSumRise(HtmlDocument hdoc)
        {
            // If the page has a tdsum element, its riseeventid names the element whose onkeyup is
            // raised.
            HtmlElement sumEle = hdoc.All["tdsum"];
            if (sumEle != null)
            {
                string eventId = sumEle.GetAttribute("riseeventid");
                hdoc.All[eventId].RaiseEvent("onkeyup");
            }
        }
        /// <summary>
        /// ctrl热键
        /// </summary>
        private void newEle_KeyDown(object sender, HtmlElementEventArgs e)
        {

            // Only Ctrl combinations act. The key code sets how many rows below to fill: codes 49
            // to 57 give the code minus 48 (51 gives 3), codes 97 to 105 give the code minus 96
            // (99 gives 3), and code 65 gives _multCount, which covers every remaining row. Any
            // other code gives 0, so nothing is copied.
            if (e.CtrlKeyPressed)
            {
                int kpcode = e.KeyPressedCode;
                int copycount = 0;
                if (49 <= kpcode && kpcode <= 57)
                {

                    copycount = kpcode - 48;
                }
                if (97 <= kpcode && kpcode <= 105)
                {
                    copycount = kpcode - 96;
                }
                if (kpcode == 65)
                {
                    copycount = _multCount;
                }
                SetMultValue(sender as HtmlElement, copycount);
            }
        }
        /// <summary>
        /// 热键第一个value后复
        /// </summary>
        /// <param name="hel"></param>
        /// <param name="copycount"></param>
        private void SetMultValue(HtmlElement hel, int copycount)
        {
            // Copies the element's value into the same column of the next copycount rows, starting
            // one row below _selCell[0] and stopping after the last data row. Example: with row 8
            // selected among 10 rows and copycount 5, only rows 9 and 10 are filled. burnnum
            // elements are never copied.
            if (hel.GetAttribute("InitType") == "burnnum")
                return;
            HtmlDocument hdoc = _wbb.Document;
            string copyval = hel.GetAttribute("value");
            string eletype = hel.TagName;
            string initType = hel.GetAttribute("InitType");
            HtmlElement contenTab = hdoc.All["content"].FirstChild;

            for (int i = 0; i < copycount; i++)
            {
                int isetcell = _selCell[0] + 1 + i;
                if (isetcell > _multCount)
                {
                    return;
                }
                HtmlElement hetr = contenTab.Children[isetcell];
                // The target is the first element with the same tag in the cell at the selected
                // column.
                HtmlElement valueEle = hetr.Children[_selCell[1]].GetElementsByTagName(eletype)[0];
                switch (initType)
                {
                    // fkform copies the first attribute named in fkVal and the first named in
                    // fkDis instead of the value.
                    case "fkform":
                        string[] fkval = hel.GetAttribute("fkVal").Split(',');
                        string[] fkdis = hel.GetAttribute("fkDis").Split(',');
                        valueEle.SetAttribute(fkval[0], hel.GetAttribute(fkval[0]));
                        valueEle.SetAttribute(fkdis[0], hel.GetAttribute(fkdis[0]));
                        break;
                    //这里没有赋值和mutl.js里面一块代码关联方法一样
                    case "subtracter":
                        // subtracter copies the value and raises onkeyup on the target.
                        valueEle.SetAttribute("value", copyval);
                        valueEle.RaiseEvent("onkeyup");
                        break;
                    default:
                        valueEle.SetAttribute("value", copyval);
                        // Other types copy the value. Combined types that include dateform also
                        // raise onchange, but a single dateform type without '|' does not.
                        if (initType.IndexOf('|') != -1 && initType.IndexOf("dateform") != -1)
                        {
                            valueEle.RaiseEvent("onchange");
                        }
                        break;
                }
            }


        }
        # endregion
        #region 头部父亲控件方式查找，简单方法为寻找Tag是CostPanel的元素
        /// <summary>
        /// 获得
        /// </summary>
        /// <returns></returns>
        private CostPanel findPanel()
        {
            // In new-window mode the panel is the first control of the browser's parent; otherwise
            // it is the last. The cast throws if that control is not a CostPanel.
            Control contparent = _wbb.Parent;
            if (UtilityFaceForm.IsSelectNew)
            {
                return (CostPanel)contparent.Controls[0];
            }
            else
            {
                Control con = contparent.Controls[contparent.Controls.Count - 1];
                return (CostPanel)con;
            }
        }
        /// <summary>
        /// 初始化数据的时候调用
        /// </summary>
        private void OrigingPnl()
        {
            // Resets the panel message to its default text, with the flag set to true.
            CostPanel cpnl = findPanel();
            cpnl.SetMsg(true, "信息版");
        }
        /// <summary>
        /// 显示按钮
        /// </summary>
        /// <param name="eletype"></param>
        /// <param name="hdoc"></param>
        private void DisplayBtn(string eletype, HtmlDocument hdoc)
        {
            // Shows a registered button through the page's displayControl script; an unregistered
            // type does nothing.
            if (btnhash.ContainsKey(eletype))
            {
                HtmlElement btnEle = btnhash[eletype] as HtmlElement;
                hdoc.InvokeScript("displayControl", new object[] { UtilityEle.ScriptArg(btnEle) });
            }
        }
        /// <summary>
        /// 隐藏按钮
        /// </summary>
        /// <param name="eletype"></param>
        /// <param name="hdoc"></param>
        private void HiddenBtn(string eletype, HtmlDocument hdoc)
        {
            // Hides a registered button through the page's hiddenControl script; an unregistered
            // type does nothing.
            if (btnhash.ContainsKey(eletype))
            {
                HtmlElement btnEle = btnhash[eletype] as HtmlElement;
                hdoc.InvokeScript("hiddenControl", new object[] { UtilityEle.ScriptArg(btnEle) });
            }
        }
        #endregion
    }
}
