/*
 * Wires the action buttons of a page shown in a CostWebBrowser to handlers that browse, save,
 * update and view records, and turns the page's single-record form into a multi-row grid.
 * HtmlActionBtnInit registers each button in btnhash, and DisplayBtn and HiddenBtn find them there
 * later. In grid mode, MultInstert builds a header row plus data rows from the "multsetting"
 * template; the fields _multCount, _selCell and _preRowIndex track row count and selection, and
 * DelRow, AddRow, the key handler and the save paths all rely on them. Saving goes through Save to
 * a single, multi-row or master-detail path, and every path ends in SetSaveMessage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cost.Factory;
using Cost.IDAL;
using Cost.Model;
using Cost.Utility;

namespace Cost.BLL {
	/// <summary>
	/// Holds per-page state, so one instance serves one browser and one menu configuration.
	/// </summary>
	public class HtmlActionBtnInitDo {
		/// <summary>
		/// Menu configuration passed on to boxing, unboxing and content lookups.
		/// </summary>
		Cost.Model.MenuItemcfg _micfg = null;
		CostWebBrowser _wbb = null;
		/// <summary>
		/// Caches template select elements by id, so later rows clone options from the first
		/// lookup.
		/// </summary>
		Hashtable _tempsave = new Hashtable();
		/// <summary>
		/// Number of data rows in the grid; the header row sits at tbody index 0, so data rows
		/// occupy indexes 1.._multCount.
		/// </summary>
		int _multCount = 0;
		private bool _savelook = false;
		private bool _saveflag = false;
		/// <summary>
		/// Selected cell as {row number, column}; the row number equals the row's tbody index
		/// because of the header row.
		/// </summary>
		private int[] _selCell = new int[] { -1, -1 };
		/// <summary>
		/// Row whose first cell is highlighted; -1 means no row selected, and DelRow does nothing
		/// then.
		/// </summary>
		private int _preRowIndex = -1;
		private bool _isMult = false;
		/// <summary>
		/// Pending detail deletions as string arrays {content InitData, element id without row
		/// suffix, id value}, flushed by DelSon.
		/// </summary>
		IList DelEleList = new ArrayList();
		/// <summary>
		/// True only while the grid is first built at page load; CreateTr then skips the
		/// "myreplaceTexts" script call.
		/// </summary>
		private bool _isFatherFirst = false;
		/// <summary>
		/// Set once the page has a "father" element; from then on Save takes the master-detail
		/// path.
		/// </summary>
		private bool _isFatherSon = false;
		/// <summary>
		/// Maps each button's InitData to its element; Hashtable.Add throws on a duplicate key, so
		/// each InitData may appear once.
		/// </summary>
		private Hashtable btnhash = new Hashtable();
		public HtmlActionBtnInitDo(MenuItemcfg micfg, CostWebBrowser wbb) {
			_wbb = wbb;
			_micfg = micfg;
		}
		/// <summary>
		/// Only INPUT elements inside "actcontrol" with InitType "actbtn" are registered, and the
		/// other INPUTs are ignored.
		/// </summary>
		public void HtmlActionBtnInit() {
			HtmlDocument hdoc = _wbb.Document;
			HtmlElement actelement = hdoc.All["actcontrol"];
			if (actelement != null) {
				HtmlElementCollection actel = actelement.GetElementsByTagName("INPUT");
				string initType;
				foreach (HtmlElement hele in actel) {
					initType = hele.GetAttribute("InitType");
					if (initType == "actbtn") {
						ActBtnInit(hele);
					}
				}
			}
			// A "father" element means a master-detail page, so the grid is built at once, with
			// _isFatherFirst set only for that build.
			HtmlElement father = hdoc.All["father"];
			if(father!=null){
				_isFatherSon = true;
				_isFatherFirst = true;
				MultInstert(null, null);
				_isFatherFirst = false;
			}
		}
		/// <summary>
		/// Attaches the click handler named by InitData and sets the button's first visibility; an
		/// unknown InitData is still registered but gets no handler.
		/// </summary>
		void ActBtnInit(HtmlElement element) {
			string istype = element.GetAttribute("InitData");
			HtmlDocument hdoc = _wbb.Document;
			btnhash.Add(istype, element);
			switch (istype) {
				case "Up":
					element.AttachEventHandler("onclick", new EventHandler(Up));
					// Up and Down need a current record to move from, so they are hidden when
					// Idobj is null or in select-new mode.
					if (_wbb.Idobj == null || UtilityFaceForm.IsSelectNew) {
						HiddenBtn(istype, hdoc);
					} else {
						DisplayBtn(istype, hdoc);
					}
					break;
				case "Down":
					element.AttachEventHandler("onclick", new EventHandler(Down));
					if (_wbb.Idobj == null || UtilityFaceForm.IsSelectNew) {
						HiddenBtn(istype, hdoc);
					} else {
						DisplayBtn(istype, hdoc);
					}
					break;
				case "Save":
					element.AttachEventHandler("onclick", new EventHandler(Save));
					break;
				case "SaveLook":
					element.AttachEventHandler("onclick", new EventHandler(SaveLook));
					if (UtilityFaceForm.IsSelectNew) HiddenBtn(istype, hdoc);
					break;
				case "Update":
					element.AttachEventHandler("onclick", new EventHandler(Update));
					break;
				case "View":
					element.AttachEventHandler("onclick", new EventHandler(ItemView));
					if (UtilityFaceForm.IsSelectNew) HiddenBtn(istype, hdoc);
					break;
				case "New":
					break;
				case "Print":
					HiddenBtn(istype, hdoc);
					break;
				case "Delete":
					break;
				case "DelRow":
					element.AttachEventHandler("onclick", new EventHandler(DelRow));
					HiddenBtn(istype, hdoc);
					break;
				case "AddRow":
					element.AttachEventHandler("onclick", new EventHandler(AddRow));
					HiddenBtn(istype, hdoc);
					break;
				case "SingleInsert":
					element.AttachEventHandler("onclick", new EventHandler(SingleInsert));
					HiddenBtn(istype, hdoc);
					break;
				// MultInsert and Clear are shown only when no existing record is loaded.
				case "MultInsert":
					element.AttachEventHandler("onclick", new EventHandler(MultInstert));
					if (_wbb.Idobj == null) {
						DisplayBtn(istype, hdoc);
					} else {
						HiddenBtn(istype, hdoc);
					}
					break;
				case "Clear":
					element.AttachEventHandler("onclick", new EventHandler(Clear));
					if (_wbb.Idobj == null) {
						DisplayBtn(istype, hdoc);
					} else {
						HiddenBtn(istype, hdoc);
					}
					break;
			}
		}

		/// <summary>
		/// Steps to the previous key in objhash with wrap-around: with keys "3","7","9", current
		/// "7" moves to "3" and current "3" moves to "9".
		/// </summary>
		void Up(object sender, EventArgs e) {
			SortedList hash = _wbb.objhash;
			object currentKey = _wbb.Idobj;
			object upObj = null;
			int currentIndex = hash.IndexOfKey(currentKey.ToString());
			if (currentIndex - 1 == -1) {
				upObj = hash.GetKey(hash.Count - 1);
			} else {
				upObj = hash.GetKey(currentIndex - 1);
			}
			_wbb.Idobj = upObj;
			// The cached object only supplies the type; the record itself is reloaded from the
			// database by the integer key and unboxed into the page.
			object upItem = hash[upObj.ToString()];
			IActionTemplate action = DBFactory.CreateAction();
			Object obj = action.Get(upItem.GetType(), int.Parse(upObj.ToString()));
			BoxDo.UnBoxing(obj, _micfg, _wbb.Document);
			action.closeSession();
			OrigingPnl();
		}
		/// <summary>
		/// Mirror of Up: the last key wraps to the first, so with keys "3","7","9", current "9"
		/// moves to "3".
		/// </summary>
		void Down(object sender, EventArgs e) {
			SortedList hash = _wbb.objhash;
			object currentKey = _wbb.Idobj;
			object downObj = null;
			int currentIndex = hash.IndexOfKey(currentKey.ToString());
			if (currentIndex + 1 == hash.Count) {
				downObj = hash.GetKey(0);
			} else {
				downObj = hash.GetKey(currentIndex + 1);
			}
			_wbb.Idobj = downObj;
			object downItem = hash[downObj.ToString()];
			IActionTemplate action = DBFactory.CreateAction();
			Object obj = action.Get(downItem.GetType(), int.Parse(downObj.ToString()));
			BoxDo.UnBoxing(obj, _micfg, _wbb.Document);
			action.closeSession();
			OrigingPnl();
		}
		/// <summary>
		/// Save runs with _savelook set, so ShowNewBrowser keeps the current browser; _saveflag is
		/// set only by a successful SetSaveMessage, and only then is the view opened.
		/// </summary>
		void SaveLook(object sender, EventArgs e) {
			_saveflag = false;
			_savelook = true;
			Save(sender, e);
			_savelook = false;
			if (_saveflag) {
				_saveflag = false;
				ItemView(sender, e);
			}
		}
		/// <summary>
		/// Master-detail takes priority over grid mode; otherwise one form is validated and boxed,
		/// against the cached object when Idobj points at an existing record.
		/// </summary>
		void Save(object sender, EventArgs e) {
			if (_isFatherSon) {
				FatherSonSave();
			} else if(_isMult){//判断是否为多数据录入
				MultSave(null,null);
			} else {
				ValidateDo vldo = new ValidateDo();
				CostPanel cpnl = findPanel();
				if (vldo.HtmlVaildate(_wbb.Document, _micfg)) {
					BoxReturn doInfo = new BoxReturn();
					if (_wbb.Idobj != null) {
						object boxobj = _wbb.objhash[_wbb.Idobj.ToString()];
						doInfo = BoxDo.Boxing(_micfg, _wbb,boxobj);
					} else {
						doInfo = BoxDo.Boxing(_micfg, _wbb.Document);
					}
					SetSaveMessage(doInfo, cpnl);
				} else {
					cpnl.SetMsg(false, vldo.vlmsg.errmsg);
				}
			}
		}
		void Clear(object sender, EventArgs e) {
			ShowNewBrowser();
		}
		/// <summary>
		/// Unlike Save, always boxes through BoxingSaveorUpdate and never uses the cached object.
		/// </summary>
		void Update(object sender, EventArgs e) {
			ValidateDo vldo = new ValidateDo();
			CostPanel cpnl = findPanel();
			if (vldo.HtmlVaildate(_wbb.Document, _micfg)) {
				BoxReturn doInfo = new BoxReturn();
				doInfo = BoxDo.BoxingSaveorUpdate(_micfg, _wbb.Document);
				SetSaveMessage(doInfo, cpnl);
			} else {
				cpnl.SetMsg(false, vldo.vlmsg.errmsg);
			}
		}
		/// <summary>
		/// A null idval is the plain grid save, with rows gathered by validation; a non-null idval
		/// is the master object from FatherSonSave, with alist already validated.
		/// </summary>
		private void MultSave(object idval,ArrayList alist) {//多数据保存调用部分
			ValidateDo vldo = new ValidateDo();
			CostPanel cpnl = findPanel();
			// An empty list after validation means no row was filled, and then nothing is saved
			// and no message is set.
			if (alist == null) alist = new ArrayList();
			bool isvalidate = true;
			if(idval==null)isvalidate = MultSaveVaildate(cpnl,vldo,alist);
			if (isvalidate) {//信息框信息验证结果
				if (alist.Count > 0) {
					BoxReturn doInfo = new BoxReturn();
					if (idval == null) {
						doInfo = BoxDo.Boxing(_micfg, _wbb.Document, alist);
					} else {
						// Detail rows are boxed with a configuration whose model and data names
						// come from the "content" table's InitModel and InitData attributes.
						doInfo = BoxDo.Boxing(new MenuItemcfg() { box = _micfg.box, unbox = _micfg.unbox, modelassembly = _wbb.Document.All["content"].GetAttribute("InitModel"), assembly = _wbb.Document.All["content"].GetAttribute("InitData") },
							_wbb.Document, alist, idval);

						// A new master was already stored. If its details fail, it is deleted so
						// no master is left without its details.
						if (!doInfo.Ok && _wbb.Idobj == null) {//子对象保存失败，主对象持久对象数据库中应删除
							IActionTemplate iat = DBFactory.CreateAction();
							iat.Delete(idval);
							iat.closeSession();
						} 
					}
					SetSaveMessage(doInfo, cpnl);
				}
			}
		}
		/// <summary>
		/// Skips the header row, checks only rows holding user input, stops at the first failing
		/// element and shows its message; rows that pass are appended to alist.
		/// </summary>
		private bool MultSaveVaildate(CostPanel cpnl, ValidateDo valdo, ArrayList alist) {//多数据保存时的验证
			HtmlDocument hdoc = _wbb.Document;
			HtmlElement content = hdoc.All["content"];
			HtmlElement tbodyEle = content.FirstChild;
			bool isvalidate = true;
			int j = 0;
			foreach (HtmlElement trEle in tbodyEle.Children) {
				if (j == 0) {
					j++;
					continue;
				}
				bool isvalidateRow = MultSaveValidateRowNull(trEle);
				if (isvalidateRow) {
					foreach (HtmlElement trChEle in trEle.Children) {//验证每一行数据,不会验证整个表格和根本没填写过的行
						string colattr = trChEle.GetAttribute("eleid");
						HtmlElement eleitem = trChEle.Children[colattr];
						if (!valdo.HtmlVaildate(hdoc, eleitem)) {
							cpnl.SetMsg(false, valdo.vlmsg.errmsg);
							isvalidate = false;
							break;
						}
					}

					// On failure rows validated earlier stay in alist, but callers drop the list
					// when this returns false.
					if (!isvalidate) {
						break;
					} else {
						if(alist!=null)alist.Add(trEle);
					}
				}
			}
			return isvalidate;
		}
		/// <summary>
		/// True as soon as one data row holds user input; an all-empty grid gives false.
		/// </summary>
		private bool MultSaveValidateSonNull() {
			//验证子表是否有数据过
			bool isvalidateRow = false;
			HtmlDocument hdoc = _wbb.Document;
			HtmlElement content = hdoc.All["content"];
			HtmlElement tbodyEle = content.FirstChild;
			int j = 0;
			foreach (HtmlElement trEle in tbodyEle.Children) {
				if (j == 0) {
					j++;
					continue;
				}
				isvalidateRow = MultSaveValidateRowNull(trEle);
				if (isvalidateRow) {
					break;
				}
			}
			return isvalidateRow;
		}
		/// <summary>
		/// Decides whether a row was filled in: a value equal to its cue text with iscue "yes" is a
		/// placeholder, a "burnnum" value is never counted, and a "dateform" value counts only when
		/// the element has no default attribute.
		/// </summary>
		private bool MultSaveValidateRowNull(HtmlElement trEle) {
			bool isnotnull = false;
			foreach (HtmlElement tdEle in trEle.Children) {
				//保证不检查空行
				string colattr = tdEle.GetAttribute("eleid");
				HtmlElement eleitem = tdEle.Children[colattr];
				string value = eleitem.GetAttribute("value");
				if (value != "") {
					string initType = eleitem.GetAttribute("InitType");
					string cue = eleitem.GetAttribute("cue");
					if (!string.IsNullOrEmpty(cue)) {
						string iscue = eleitem.GetAttribute("iscue");
						if (value != cue || iscue != "yes") {
							isnotnull = true;
							break;
						} 
					} else {
						if (initType != "burnnum" && initType != "dateform") {
							isnotnull = true;
							break;
						} else if (initType == "dateform") {
							string defaultVal = eleitem.GetAttribute("default");
							if (defaultVal == "") {
								isnotnull = true;
								break;
							}
						}
					}
				}
			}
			return isnotnull;
		}
		/// <summary>
		/// Order matters: validate the master form, require at least one filled detail row,
		/// validate the details, save the master, then save the details against it.
		/// </summary>
		private void FatherSonSave() {
			ValidateDo valdo = new ValidateDo();
			CostPanel cpnl = findPanel();
			if (valdo.HtmlVaildate(_wbb.Document, _micfg)) {
				if (!MultSaveValidateSonNull()) {
					cpnl.SetMsg(false, "子表没有数据!");
					return;
				}
				//子表数据得到保存验证
				ArrayList alist = new ArrayList();
				if(!MultSaveVaildate(cpnl,valdo,alist)){
					return;
				}
				BoxReturn doInfo = new BoxReturn();
				object idval = _wbb.Idobj;
				
				if (idval != null) {
					object boxobj = _wbb.objhash[_wbb.Idobj.ToString()];
					doInfo = BoxDo.Boxing(_micfg, _wbb, boxobj);
					// Details removed from an existing master are deleted only after the master
					// has been boxed successfully.
					if (doInfo.Ok) DelSon();
				} else {
					// A new master is boxed from the document, then reloaded through the property
					// named by the content's "fatherid" attribute, so the details attach to the
					// stored object.
					doInfo = BoxDo.Boxing(_micfg, _wbb.Document);
					HtmlElement content = _wbb.Document.All["content"];
					string fatherid = content.GetAttribute("fatherid");
					if (doInfo.Ok) {
						object fatherobj = ((IList)doInfo.ReturnObj)[0];
						object fatherpropertyobj = fatherobj.GetType().GetProperty(fatherid, BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance).GetValue(fatherobj, null);
						IActionTemplate iat = DBFactory.CreateAction();
						((IList)doInfo.ReturnObj)[0]=iat.Load(fatherobj.GetType(), fatherpropertyobj);
						iat.closeSession();
					}
				}
				if (doInfo.Ok) {
					// The first element of ReturnObj is taken as the master object and passed to
					// MultSave as the details' parent.
					idval = ((IList)doInfo.ReturnObj)[0];
					MultSave(idval, alist);
				} else {
					cpnl.SetMsg(false, doInfo.Message);
				}
			} else {
				cpnl.SetMsg(false, valdo.vlmsg.errmsg);
			}
		}
		/// <summary>
		/// A successful save of a new record swaps in a fresh browser and writes the message to its
		/// info panel; an existing record keeps the current panel.
		/// </summary>
		private void SetSaveMessage(BoxReturn boxr, CostPanel cpnl) {//设置保存信息读取信息或报错信息
			if (boxr.Ok) {
				_saveflag = true;
				if (_wbb.Idobj == null) {
					CostPanel infopanel = ShowNewBrowser();
					infopanel.SetMsg(true, "保存成功");
				} else {
					cpnl.SetMsg(true, "保存成功");
				}
			} else
				cpnl.SetMsg(false, boxr.Message);
		}
		/// <summary>
		/// In select-new mode the parent form is closed first; while SaveLook is running no new
		/// browser is shown, but the info panel is still returned.
		/// </summary>
		private CostPanel ShowNewBrowser() {
			CostPanel infopanel = (CostPanel)ContentCtr.getInfoPanel(_micfg);

			if (UtilityFaceForm.IsSelectNew) {
				Form selfrm = _wbb.Parent as Form;
				selfrm.Close();
			}
			if (!_savelook) {
				CostWebBrowser wbb = ((CostWebBrowser)ContentCtr.getWebContentCtl(_micfg, true));
				UtilityContent.ShowBrowser(wbb, infopanel, _wbb);
			}
			return infopanel;
		}

		/// <summary>
		/// Deletes the selected data row: in master-detail mode its id is queued for deletion,
		/// totals are zeroed, the script removes the row, and the remaining rows are renumbered.
		/// </summary>
		private void DelRow(object sender, EventArgs e) {
			if (_preRowIndex == -1) return;
			HtmlDocument hdoc = _wbb.Document;
			HtmlElement content = hdoc.All["content"];
			int selrow = _selCell[0];
			if(_isFatherSon)SaveDelSon(content.FirstChild.Children[selrow].FirstChild);
			AfterDelTotle(content.FirstChild.Children[selrow]);
			hdoc.InvokeScript("deletrow", new object[] { content.DomElement, selrow });//不能用第三方类库
			//重新让计数自动+1
			if (_multCount != selrow) {
				HtmlElementCollection trlist = content.FirstChild.Children;
				for (int i = selrow; i < _multCount; i++) {
					// Children[1] of the first cell is the row-number span added by CreateTr after
					// the input.
					trlist[i].FirstChild.Children[1].InnerText = i.ToString();
				}
			}
			_preRowIndex = -1;
			_selCell[0] = -1;
			_multCount--;
			OrigingPnl();
		}
		/// <summary>
		/// Only rows with a non-empty id value were loaded from the database; for those, the
		/// ".rownumber" suffix is stripped from the element id before queueing.
		/// </summary>
		private void SaveDelSon(HtmlElement tdEle) {//保存删除的子表对象，这涉及到父子表关系问题
			string eleitemid = tdEle.GetAttribute("eleid");
			string idval = tdEle.Children[eleitemid].GetAttribute("value");
			if (idval != "") {
				HtmlDocument hdoc = _wbb.Document;
				string modelassembly = hdoc.All["content"].GetAttribute("InitData");
				int postindex = eleitemid.LastIndexOf('.');
				if (postindex != -1) eleitemid = eleitemid.Substring(0, postindex);
				string[] args = new string[]{
						modelassembly,
						eleitemid,
						idval
				};
				DelEleList.Add(args);
			}
		}
		/// <summary>
		/// Sends all queued detail deletions in one call and empties the queue, so a later save
		/// does not repeat them.
		/// </summary>
		private void DelSon() {
			IActionTemplate iat = DBFactory.CreateAction();
			iat.SonDelete(DelEleList);
			iat.closeSession();
			DelEleList.Clear();
		}
		/// <summary>
		/// Setting a total column to 0 and raising onkeyup lets the page's script drop the row from
		/// the running sums before the row disappears.
		/// </summary>
		private void AfterDelTotle(HtmlElement trEle) {//删除行有统计数字，就将其清零再进行删除
			HtmlElementCollection tdlist = trEle.Children;
			string colattr;
			HtmlElement eleitem;
			foreach (HtmlElement ele in tdlist) {
				colattr = ele.GetAttribute("eleid");
				eleitem = ele.Children[colattr];
				if (eleitem != null && eleitem.GetAttribute("totle") != "") {
					eleitem.SetAttribute("value", "0");
					eleitem.RaiseEvent("onkeyup");
				}
			}
		}
		/// <summary>
		/// New rows are numbered from the current _multCount, so the counter is incremented only
		/// after CreateTr.
		/// </summary>
		private void AddRow(object sender, EventArgs e) {//添加行
			HtmlDocument hdoc = _wbb.Document;
			HtmlElement content = hdoc.All["content"];
			CreateTr(content.FirstChild,1);
			_multCount++;
			OrigingPnl();
		}
		private void ItemView(object sender, EventArgs e) {
			FrmView frmview = (FrmView)ContentCtr.getViewContent(_micfg);
			Panel infopanel = (Panel)ContentCtr.getInfoPanel(_micfg);
			UtilityContent.ShowFrmView(_wbb, infopanel, frmview);
			frmview.Show();
		}
		/// <summary>
		/// Reloads the single-record form and resets all grid state, so Save again takes the
		/// single-record path.
		/// </summary>
		void SingleInsert(object sender, EventArgs e) {
			HtmlFaceDo hfdo = new HtmlFaceDo();
			_wbb.AllowNavigation = true;
			_wbb.Navigate(hfdo.GetHtml(_micfg));

			_preRowIndex = -1;
			_selCell[0] = -1;
			_selCell[1] = -1;
			_multCount = 0;
			_isMult = false;
			OrigingPnl();
		}
		/// <summary>
		/// Switches to grid mode: shows the grid buttons, restyles the "content" table, builds
		/// header and data rows, replaces the old tbody through script, then fills detail rows for
		/// a loaded master.
		/// </summary>
		void MultInstert(object sender, EventArgs e) {//进行Table的双数据录入转换 //本处转换仅仅连接“信息框”的相关内容
			_isMult = true;
			HtmlDocument hdoc = _wbb.Document;
			DisplayBtn(UtilityEle.SINGLEINSERT, hdoc);
			DisplayBtn(UtilityEle.ADDROW, hdoc);
			DisplayBtn(UtilityEle.SINGLEINSERT, hdoc);
			DisplayBtn(UtilityEle.DELROW, hdoc);
			HiddenBtn(UtilityEle.MULTINSERT, hdoc);
			
			HtmlElement cpdtdiv = hdoc.All["contentdiv"];//设置容器层
			cpdtdiv.SetAttribute("className", null);//摧毁其中的原有的className
			HtmlElement content = hdoc.All["content"];
			// The "mult" attribute marks the table as a grid for later handling.
			content.SetAttribute("mult","y");//页面标签添加一个可以表明是多数据录入的属性,以此属性作为删除的判别条件
			content.SetAttribute("className", "multtable");
			content.SetAttribute("border", "1");
			
			HtmlElement tbodyEle = hdoc.CreateElement("tbody");
			HtmlElement HeadEle = getTrheadElement();
			tbodyEle.AppendChild(HeadEle);
			//内容区地建立
			IList reobjlist = null;
			// Row count is at least 10, or the number of details when a loaded master has more.
			int rowcount = GetRowCount(hdoc,out reobjlist);
			CreateTr(tbodyEle, rowcount);
			//添加至指定元素
			hdoc.InvokeScript("deletbody", new object[]{content.DomElement});//不能用第三方类库;
			content.AppendChild(tbodyEle);
			_multCount = rowcount;
			BindFatherSon(hdoc,reobjlist);
			OrigingPnl();
		}
		/// <summary>
		/// Each template element in "elesettting" becomes one cell; cells carry "col" and "eleid"
		/// so focus, validation and copying can find the input again.
		/// </summary>
		private void CreateTr(HtmlElement tbodyEle, int rowcount) {
			HtmlDocument hdoc = _wbb.Document;
			HtmlElement multdiv = hdoc.All["multsetting"]; //获得的是元素设置层的元素
			HtmlElement elesetting = multdiv.Children["elesettting"];
			HtmlElementCollection elelist = elesetting.Children;
			for (int i = 0; i < rowcount; i++) {
				HtmlElement trHel = hdoc.CreateElement("tr");
				int j = 0;
				foreach (HtmlElement hele in elelist) {
					HtmlElement tdEle = hdoc.CreateElement("td");//生成单元格
					// The row number _multCount + i is given to getElement, so appended rows
					// continue the numbering and ids stay unique.
					HtmlElement newEle = getElement(hele, hdoc, _multCount + i);
					newEle.KeyDown += new HtmlElementEventHandler(newEle_KeyDown);
					newEle.Focusing += new HtmlElementEventHandler(eleitem_Focusing);
					tdEle.AppendChild(newEle);
					tdEle.SetAttribute("col",j.ToString());
					tdEle.SetAttribute("eleid", newEle.GetAttribute("id"));
					//重复扫描会导致动态添加的“替换”功能累加
					if (j == 0) {
						HtmlElement spanEle = hdoc.CreateElement("span");
						// The first column gets a visible 1-based row number, which
						// eleitem_Focusing reads back as the row index.
						spanEle.InnerText = (_multCount + i + 1).ToString();
						tdEle.AppendChild(spanEle);
					} else if (!_isFatherFirst) hdoc.InvokeScript("myreplaceTexts", new object[]{newEle.DomElement});
					j++;
					trHel.AppendChild(tdEle);
				}
				tbodyEle.AppendChild(trHel);
			} 
		}

		/// <summary>
		/// The column is always updated, but the row highlight changes only when focus moves to
		/// another row, clearing the previous row's first cell.
		/// </summary>
		void eleitem_Focusing(object sender, HtmlElementEventArgs e) {
			HtmlElement inputEle = sender as HtmlElement;
			HtmlElement currentTdEle = inputEle.Parent;
			HtmlElement trEle = currentTdEle.Parent;
			string col = currentTdEle.GetAttribute("col");
			_selCell[1] = int.Parse(col);
			string row = trEle.FirstChild.Children[1].InnerText;
			if (row == _selCell[0].ToString()) return;
			_selCell[0] = int.Parse(row);
			trEle.FirstChild.Style = "background-color:#B7B7B7";//操作界面交界于工具类
			if (_preRowIndex != -1) {
				HtmlElement preTrEle = trEle.Parent.Children[_preRowIndex].FirstChild;
				preTrEle.Style = "";//操作界面交界于工具类
			}
			_preRowIndex = _selCell[0];//第一次得到为1
		}
		/// <summary>
		/// Returns 10 when no record is loaded, the page has no "father", or the master's detail
		/// property (named by the "son" attribute) is null; otherwise the detail count if it is
		/// above 10.
		/// </summary>
		private int GetRowCount(HtmlDocument hdoc,out IList reobjlist) {
			if (_wbb.Idobj == null) {
				reobjlist = null;
				return 10;
			} else {
				HtmlElement father = hdoc.All["father"];
				object obj = _wbb.objhash[_wbb.Idobj.ToString()];
				if (father == null) {
					reobjlist = null;
					return 10;

				}
				string son = father.GetAttribute("son");
				object sonobj = obj.GetType().GetProperty(son, BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.Instance).GetValue(obj, null);
				if (sonobj == null) {
					reobjlist = null;
					return 10;
				}
				reobjlist = (IList)sonobj;
				int count = reobjlist.Count;
				if (count > 10) return count;
				else
					return 10;
			}
		}
		/// <summary>
		/// Header labels and images are '|'-separated lists of the same length; column 0 stays
		/// empty for the row-number column, "null" means no image, and text after '*' is replaced
		/// by a red-star em element.
		/// </summary>
		private HtmlElement getTrheadElement() {
			HtmlDocument hdoc = _wbb.Document;
			HtmlElement multdiv = hdoc.All["multsetting"]; //获得的是元素设置层的元素
			HtmlElement headname = multdiv.Children["headname"];
			HtmlElement imageheadname = multdiv.Children["headimage"];
			string headnamestr = headname.InnerText;
			string imagenamestr = imageheadname.InnerText;
			string[] headarr = headnamestr.Split('|');
			string[] imagearr = imagenamestr.Split('|');
			HtmlElement HeadEle = hdoc.CreateElement("tr");
			for (int i = 0; i < headarr.Length; i++) {
				
				HtmlElement tdele = hdoc.CreateElement("td");
				string imagestr = imagearr[i];
				if(i == 0) {
					HeadEle.AppendChild(tdele);
					continue;
				}
				if (imagestr != "null") {
					HtmlElement imgEle = hdoc.CreateElement("image");
					imgEle.SetAttribute("src", "images/" + imagestr);
					tdele.AppendChild(imgEle);
				}

				HtmlElement label = hdoc.CreateElement("label");
				label.SetAttribute("for", "textinput");
				label.InnerText = headarr[i];
				tdele.AppendChild(label);
				if (headarr[i].IndexOf('*') != -1) {
					label.InnerText = headarr[i].Substring(0, headarr[i].IndexOf('*'));
					HtmlElement emEle = hdoc.CreateElement("em");
					emEle.InnerText = "*";
					tdele.AppendChild(emEle);
				}
				HeadEle.AppendChild(tdele);
			}
			return HeadEle;
		}
		/// <summary>
		/// Builds one input from the template's "attribute" string of name:value pairs split by
		/// ';'; "event", "readonly" and "options" are handled specially, and any other pair becomes
		/// an attribute.
		/// </summary>
		private HtmlElement getElement(HtmlElement hel, HtmlDocument hdoc,int trnum) {//element的处理，加入多数据录入相关信息
			HtmlElement newEle = hdoc.CreateElement(hel.TagName);//在当前文档之内创建标签
			string attrstr = hel.GetAttribute("attribute");//获取属性
			string[] attrarr = attrstr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
			string idval = "";
			bool isanytime = false;//是否有验证检测隐藏Element出现
			for (int i = 0; i < attrarr.Length; i++) {
				string attr = attrarr[i];
				if (attr == "") continue;
				string[] nameval = attr.Split(':');
				switch (nameval[0]) {
					case "event":
						string[] evnames = nameval[1].Split(',');
						hdoc.InvokeScript("addEvent", new object[] { evnames[0], evnames[1], newEle.DomElement });
						break;
					case "readonly":
						newEle.SetAttribute("readonly", "true");
						break;
					case "options":
						HtmlElement option = hdoc.CreateElement("option");
						option.Style = "color:#c0c0c0;";
						option.InnerText = "请选择";
						newEle.AppendChild(option);
						string[] values = nameval[1].Split(',');
						for (int j = 0; j < values.Length; j++) {
							HtmlElement optionitem = hdoc.CreateElement("option");
							optionitem.SetAttribute("value", values[j]);
							optionitem.InnerText = values[j];
							newEle.AppendChild(optionitem);
						}
						break;
					default:
						newEle.SetAttribute(nameval[0], nameval[1]);
						break;
				}
				idval = newEle.GetAttribute("id");
				string initype = newEle.GetAttribute("InitType");
				// Only the first attribute step that leaves a non-empty InitType runs
				// initialization; its '|'-separated parts are applied in order.
				if (initype == "" || isanytime==true) continue;
				isanytime = true;//只能放置一个验证操作，分隔符是“|”
				string[] inits = initype.Split('|');
				int count = inits.Count();
				for (int k = 0; k < count; k++) {
					initype = inits[k];
					switch (initype) {
						case "select":
							HtmlElement selEle;
							// Options are copied from the template select found by id and cached
							// in _tempsave, so every row gets the same list.
							if (_tempsave.ContainsKey(idval)) {
								selEle = (HtmlElement)_tempsave[idval];
							} else {
								selEle = hdoc.All[idval];
								_tempsave.Add(idval, selEle);
							}
							HtmlElementCollection hlist = selEle.GetElementsByTagName("option");
							foreach (HtmlElement option in hlist) {
								HtmlElement selOption = hdoc.CreateElement("option");
								string style=option.Style;
								if (!string.IsNullOrEmpty(style)) {
									selOption.Style = style;
								}
								selOption.SetAttribute("value", option.GetAttribute("value"));
								selOption.InnerText = option.InnerText;
								newEle.AppendChild(selOption);
							}
							continue;
						case "burnnum":
							// The static UtilityMember flags are set only around the
							// HtmlElementInit call; row 0 is marked as first.
							if (trnum == 0) {
								UtilityMember.IsFirst = true;
							} else {
								UtilityMember.IsFirst = false;
							}//为了首行标记
							UtilityMember.IsMultNum = true;
							newEle.SetAttribute(nameval[0], nameval[1]);
							HtmlElementInitDo.HtmlElementInit(initype, newEle, hdoc);
							UtilityMember.IsMultNum = false;
							continue;
						default:
							newEle.SetAttribute(nameval[0], nameval[1]);
							HtmlElementInitDo.HtmlElementInit(initype, newEle, hdoc);
							continue;
					}
				}
			}
			// Row 0 keeps the template id, and other rows get ".rownumber" appended, e.g. "qty"
			// becomes "qty.3".
			if (trnum != 0) {
				newEle.SetAttribute("id", idval + "." + trnum);
			}
			return newEle;
		}

		/// <summary>
		/// Unboxes the detail list into the grid rows using the content table's model and data
		/// names, then recalculates totals.
		/// </summary>
		private void BindFatherSon(HtmlDocument hdoc,IList objlist) {
			if (hdoc.All["father"] != null||objlist!=null) {
				MenuItemcfg micfg = new MenuItemcfg();
				micfg.unbox = _micfg.unbox;
				micfg.modelassembly = _wbb.Document.All["content"].GetAttribute("InitModel");
				micfg.assembly = _wbb.Document.All["content"].GetAttribute("InitData");
				BoxDo.UnBoxing(objlist, micfg, hdoc);
				tdSumRise(hdoc);
			}
		}
		#region TOTLE统计按钮初始化
		/// <summary>
		/// Raising onkeyup on the element named by "riseeventid" makes the page recompute its sums.
		/// </summary>
		private void tdSumRise(HtmlDocument hdoc) {
			HtmlElement divSumEle = hdoc.All["tdsum"];
			//在此进行初始化
			if (divSumEle != null) {
				string btnId = divSumEle.GetAttribute("riseeventid");
				hdoc.All[btnId].RaiseEvent("onkeyup");
			}
		}
		#endregion

		/// <summary>
		/// Ctrl plus a digit key 1-9 (codes 49-57) or numpad 1-9 (97-105) copies the value into
		/// that many following rows; Ctrl+A (65) targets all rows after the current one.
		/// </summary>
		void newEle_KeyDown(object sender, HtmlElementEventArgs e) {
			if (e.CtrlKeyPressed) {//ctrlKeyPressed
				int code = e.KeyPressedCode;
				int copycount = 0;
				if (code >= 49 && code <= 57) copycount = code - 49 + 1;
				if (code >= 97 && code <= 105) copycount = code - 97 + 1;
				if (code == 65) {
					copycount = _multCount;
				}
				SetMultValue(sender as HtmlElement, copycount);
			}
		}
		/// <summary>
		/// Copies into the same column of the next copycount rows and stops past the last data row;
		/// e.g. from row 8 of 10 with copycount 5, only rows 9 and 10 change.
		/// </summary>
		private void SetMultValue(HtmlElement hel, int copycount) {//需要只对辅助控件，如Select,文本类型控件，有效果
			if (hel.GetAttribute("InitType") == "burnnum") return;
			HtmlDocument hdoc = _wbb.Document;
			string val = hel.GetAttribute("value");
			string tagname = hel.TagName;//不用tagname不行，保证类型正确
			string iptname = hel.GetAttribute("InitType");
			HtmlElement tbodyEle = hdoc.All["content"].FirstChild;
			for (int i = 0; i < copycount; i++) {
				int rowindex = _selCell[0] + i + 1;
				if (rowindex > _multCount) return;//防止溢出行
				HtmlElement trEle = tbodyEle.Children[rowindex];//selCell[0]是当前的TR索引
				HtmlElement newele = trEle.Children[_selCell[1]].GetElementsByTagName(tagname)[0];
				switch (iptname) {
					// For foreign-key fields the first attribute names listed in fkVal and fkDis
					// are copied instead of "value".
					case "fkform":
						string[] fkvalarr = hel.GetAttribute("fkVal").Split(',');
						string[] fkdisarr= hel.GetAttribute("fkDis").Split(',');
						newele.SetAttribute(fkvalarr[0], hel.GetAttribute(fkvalarr[0]));
						newele.SetAttribute(fkdisarr[0], hel.GetAttribute(fkdisarr[0]));
						break;
					case "subtracter":
						newele.SetAttribute("value", val);
						newele.RaiseEvent("onkeyup");
						break;
					default:
						newele.SetAttribute("value", val);
						// Combined init types that include "dateform" get onchange raised so their
						// script reacts to the copied date.
						if (iptname.IndexOf('|') != -1) {
							if (iptname.IndexOf("dateform") != -1) newele.RaiseEvent("onchange");
						}
						break;
				}
			}
		}
		/// <summary>
		/// In select-new mode the info panel is the parent's first control, otherwise its last.
		/// </summary>
		private CostPanel findPanel() {
			Control content =_wbb.Parent;

			if (UtilityFaceForm.IsSelectNew) {
				return (CostPanel)content.Controls[0];
			} else {
				Control ctrl = content.Controls[content.Controls.Count - 1];
				return (CostPanel)ctrl;
			}
		}
		/// <summary>
		/// Resets the info panel to its default text after navigation or grid changes.
		/// </summary>
		private void OrigingPnl() {
			CostPanel infopnl = findPanel();
			infopnl.SetMsg(true, "信息版");
		}
		/// <summary>
		/// Does nothing for a button type that was never registered, and HiddenBtn behaves the same
		/// way.
		/// </summary>
		private void DisplayBtn(string eletype, HtmlDocument hdoc) {//display 操作原生HTML的style字符串
			if (btnhash.ContainsKey(eletype)) {
				HtmlElement element = btnhash[eletype] as HtmlElement;
				hdoc.InvokeScript("displayControl", new object[] { element.DomElement });
			}
		}
		private void HiddenBtn(string eletype, HtmlDocument hdoc) {
			if (btnhash.ContainsKey(eletype)) {
				HtmlElement element = btnhash[eletype] as HtmlElement;
				hdoc.InvokeScript("hiddenControl", new object[] { element.DomElement });
			}
		}
	}
}
