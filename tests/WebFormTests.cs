/*
 * Drives the program's HTML form pages in a WebBrowser: ContentCtr builds the page for a menu
 * item, it is hosted in a shown form beside the item's message panel, and tests wait for
 * DocumentCompleted. Tests set input values through the DOM, press the page's buttons found in the
 * actcontrol block by their InitData attribute, and then check the stored records through
 * ActionTemplate and the text in the item's CostPanel. They cover new, edit and multi-row entry,
 * header-and-detail forms, the diagram page that opens other items, and the order of field
 * validation.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cost.BLL;
using Cost.DAL;
using Cost.Model;
using Cost.Utility;
using Xunit;

namespace Cost.Tests
{
    /// <summary>The HTML form pages, run on the browser engine stand-in (MONO_BROWSER_ENGINE=webkit).</summary>
    public class WebFormTests : ShippedDataTest
    {
        /// <summary>A container on a shown window, as a tab page is, holding the content and the message panel last.</summary>
        private static Panel Page(Control content, MenuItemcfg micfg)
        {
            Form host = new Form();
            Panel page = new Panel { Dock = DockStyle.Fill };
            host.Controls.Add(page);
            page.Controls.Add(content);
            // Message later asks getInfoPanel for the same item, so both calls are expected to
            // give the panel the program writes to.
            page.Controls.Add(ContentCtr.getInfoPanel(micfg));
            host.Show();
            return page;
        }

        /// <summary>Waits for the page of the browser now in the container, set up by the program.</summary>
        private static HtmlDocument Loaded(Control page)
        {
            // Single throws if the page holds no browser or more than one.
            WebBrowser wb = page.Controls.OfType<WebBrowser>().Single();
            bool done = false;
            // The handler is attached before pumping, so only a load that completes after this
            // call counts; callers call it right after the action that starts a new load.
            wb.DocumentCompleted += delegate { done = true; };
            DateTime until = DateTime.Now.AddSeconds(20);
            while (!done && DateTime.Now < until) Application.DoEvents();
            Assert.True(done, "page not loaded");
            return wb.Document;
        }

        private static void Click(HtmlDocument doc, string button)
        {
            // Buttons are INPUT elements inside actcontrol; First throws when no button has the
            // given InitData value.
            doc.All["actcontrol"].GetElementsByTagName("INPUT").Cast<HtmlElement>().First(e => e.GetAttribute("InitData") == button).InvokeMember("click");
        }

        private static string Message(MenuItemcfg micfg)
        {
            return ((CostPanel)ContentCtr.getInfoPanel(micfg)).Message;
        }

        [Fact]
        public void NewRecordIsValidatedBoxedAndSavedThenPageRenewed()
        {
            MenuItemcfg micfg = Item("materialform");
            Panel page = Page(ContentCtr.getWebContentCtl(micfg, true), micfg);
            HtmlDocument doc = Loaded(page);
            Assert.StartsWith("CL", doc.All["mat_num"].GetAttribute("value"));
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), doc.All["mat_date"].GetAttribute("value"));

            // Saving with an empty name stops at validation: the message is shown and nothing is
            // stored.
            Click(doc, "Save");
            Assert.Equal("名称不能为空", Message(micfg));
            Assert.Empty(new ActionTemplate().LoadAll(typeof(Material)));

            doc.All["mat_name"].SetAttribute("value", "钢筋");
            doc.All["mat_unit"].SetAttribute("value", "吨");
            doc.All["mat_price"].SetAttribute("value", "4200.5");
            Click(doc, "Save");
            Material saved = (Material)new ActionTemplate().LoadAll(typeof(Material)).Cast<object>().Single();
            // The price text is stored as the double 4200.5 and the prefilled date as today.
            Assert.Equal(new object[] { "钢筋", "吨", 4200.5, DateTime.Today }, new object[] { saved.mat_name, saved.mat_unit, saved.mat_price, saved.mat_date });
            Assert.Equal("保存成功", Message(micfg));
            // After a successful save the browser loads a blank page again, which Loaded waits
            // for.
            Assert.Equal("", Loaded(page).All["mat_name"].GetAttribute("value"));
        }

        [Fact]
        public void DoubleClickedRowOpensUnboxedSavesUpdateAndPagesToTheNext()
        {
            Material steel = SaveMaterial("钢筋", 10);
            SaveMaterial("水泥", 20);
            CostPanel panel;
            FrmView view = OpenView(out panel);
            Control page = view.Parent;
            // The host form is shown so the browser that replaces the grid can load.
            page.Parent.Show();
            // A double click on data row 2 opens the first saved material for editing in the same
            // page.
            Field<SourceGrid.Grid>(view, "gridx").PerformDoubleClick(2, 3);
            HtmlDocument doc = Loaded(page);
            Assert.Equal("钢筋", doc.All["mat_name"].GetAttribute("value"));
            Assert.Equal("10", doc.All["mat_price"].GetAttribute("value"));

            doc.All["mat_price"].SetAttribute("value", "11.5");
            Click(doc, "Save");
            // On an opened record Save changes it in place: the price changes and the count stays
            // 2; Update does the same below.
            Assert.Equal(11.5, ((Material)new ActionTemplate().Get(typeof(Material), steel.id)).mat_price);
            Assert.Equal(2, new ActionTemplate().LoadAll(typeof(Material)).Count);

            doc.All["mat_price"].SetAttribute("value", "12");
            Click(doc, "Update");
            Assert.Equal(12.0, ((Material)new ActionTemplate().Get(typeof(Material), steel.id)).mat_price);
            Assert.Equal(2, new ActionTemplate().LoadAll(typeof(Material)).Count);

            // Up shows the other record in the form; it is read without waiting for a new load.
            Click(doc, "Up");
            Assert.Equal("水泥", doc.All["mat_name"].GetAttribute("value"));
            doc.All["mat_name"].SetAttribute("value", "");
            // SaveLook with a blank name fails validation, reports through the list item's panel
            // and keeps the form in place of the view; once valid it saves and puts the original
            // view back as the page's first control.
            Click(doc, "SaveLook");
            Assert.Equal("名称不能为空", Message(Item("materiallist")));
            Assert.NotSame(view, page.Controls[0]);
            doc.All["mat_name"].SetAttribute("value", "水泥");
            Click(doc, "SaveLook");
            Assert.Same(view, page.Controls[0]);
        }

        [Fact]
        public void MultInsertBuildsRowsAndSavesEachFilledOne()
        {
            MenuItemcfg micfg = Item("materialform");
            Panel page = Page(ContentCtr.getWebContentCtl(micfg, true), micfg);
            HtmlDocument doc = Loaded(page);
            // MultInsert swaps the single form for a table of 11 children, whose added rows carry
            // ids with a suffix such as mat_name.1.
            Click(doc, "MultInsert");
            HtmlElement body = doc.All["content"].FirstChild;
            Assert.Equal(11, body.Children.Count);
            // The unit list of an added row starts with an empty option before the four units.
            Assert.Equal(new[] { "", "个", "千克", "米", "吨" }, doc.All["mat_unit.1"].GetElementsByTagName("option").Cast<HtmlElement>().Select(o => o.GetAttribute("value")).ToArray());
            doc.All["mat_name"].SetAttribute("value", "砂");
            doc.All["mat_name.1"].SetAttribute("value", "石");
            doc.All["mat_price.1"].SetAttribute("value", "30");
            // Only rows with values are saved, here rows 0 and 1, each with a CL number and
            // today's date.
            Click(doc, "Save");
            Assert.Equal("保存成功", Message(micfg));
            // Sorting by name fixes the order before comparing.
            Material[] saved = new ActionTemplate().LoadAll(typeof(Material)).Cast<Material>().OrderByDescending(m => m.mat_name).ToArray();
            Assert.Equal(new[] { "砂", "石" }, saved.Select(m => m.mat_name).ToArray());
            Assert.StartsWith("CL", saved[0].mat_num);
            Assert.All(saved, m => Assert.Equal(DateTime.Today, m.mat_date));

            doc = Loaded(page);
            Click(doc, "MultInsert");
            // SingleInsert reloads the single-record layout: no suffixed fields and 6 children.
            Click(doc, "SingleInsert");
            doc = Loaded(page);
            Assert.Null(doc.All["mat_name.1"]);
            Assert.Equal(6, doc.All["content"].FirstChild.Children.Count);
        }

        [Fact]
        public void HeaderAndDetailFormSavesRowsUnderTheHeaderReopensAndDeletesARow()
        {
            MenuItemcfg micfg = Item("receiptform");
            Panel page = Page(ContentCtr.getWebContentCtl(micfg, true), micfg);
            HtmlDocument doc = Loaded(page);
            // A header with no detail rows is refused before anything is stored.
            Click(doc, "Save");
            Assert.Equal("子表没有数据!", Message(micfg));
            Assert.Empty(new ActionTemplate().LoadAll(typeof(Receipt)));

            doc.All["line_name"].SetAttribute("value", "钢筋");
            doc.All["line_qty"].SetAttribute("value", "2");
            doc.All["line_name.1"].SetAttribute("value", "水泥");
            doc.All["line_price.1"].SetAttribute("value", "300");
            string today = doc.All["rcpt_date"].GetAttribute("value");
            // An impossible calendar day makes the date conversion fail with a message naming
            // DateTime, and neither header nor lines are stored.
            doc.All["rcpt_date"].SetAttribute("value", "2026-02-30");
            Click(doc, "Save");
            Assert.Contains("DateTime", Message(micfg));
            Assert.Empty(new ActionTemplate().LoadAll(typeof(Receipt)));
            // Restoring the prefilled date lets the same two lines save under one header whose
            // number starts RK, lines in entry order.
            doc.All["rcpt_date"].SetAttribute("value", today);
            Click(doc, "Save");
            Assert.Equal("保存成功", Message(micfg));
            Receipt saved = (Receipt)new ActionTemplate().LoadAll(typeof(Receipt)).Cast<object>().Single();
            Assert.StartsWith("RK", saved.rcpt_num);
            Assert.Equal(new[] { "钢筋", "水泥" }, saved.rcpt_lines.Select(l => l.line_name).ToArray());

            CostPanel panel;
            FrmView view = OpenView(out panel, "receiptlist");
            Control list = view.Parent;
            list.Parent.Show();
            // Double clicking the first data row opens the saved receipt with its lines back as
            // line_name and line_name.1.
            Field<SourceGrid.Grid>(view, "gridx").PerformDoubleClick(2, 2);
            doc = Loaded(list);
            Assert.Equal(new[] { "钢筋", "水泥" }, new[] { "line_name", "line_name.1" }.Select(id => doc.All[id].GetAttribute("value")).ToArray());
            // Focusing a field of the second line marks it as the row that DelRow removes.
            doc.All["line_name.1"].RaiseEvent("onfocus");
            Click(doc, "DelRow");
            // A failing save after DelRow leaves both stored lines; only the successful save drops
            // the removed one.
            doc.All["rcpt_date"].SetAttribute("value", "2026-02-30");
            Click(doc, "Save");
            Assert.Contains("DateTime", Message(Item("receiptlist")));
            Assert.Equal(2, ((Receipt)new ActionTemplate().Get(typeof(Receipt), saved.id)).rcpt_lines.Count);
            doc.All["rcpt_date"].SetAttribute("value", today);
            Click(doc, "Save");
            Assert.Equal("保存成功", Message(Item("receiptlist")));
            Assert.Equal("钢筋", ((Receipt)new ActionTemplate().Get(typeof(Receipt), saved.id)).rcpt_lines.Single().line_name);
        }

        [Fact]
        public void DiagramPageButtonOpensTheItemItNames()
        {
            FrmMain main = new FrmMain();
            main.Show();
            // Clicking the base menu opens the basemodel tab, whose page holds a browser.
            main.menu.Items["menu_base"].PerformClick();
            DevComponents.DotNetBar.TabItem tab = main.tabcontrol.Tabs["basemodel"];
            HtmlDocument doc = Loaded(tab.AttachedControl);
            // The itemname field names the item the show button opens, here the material form as a
            // new tab.
            doc.All["itemname"].SetAttribute("value", "materialform");
            doc.All["btnshow"].InvokeMember("click");
            Assert.NotNull(main.tabcontrol.Tabs["materialform"]);
            main.Close();
        }

        [Fact]
        public void ValidationChecksRequiredNumbersAndLengthInOrder()
        {
            MenuItemcfg micfg = Item("materialform");
            Panel page = Page(ContentCtr.getWebContentCtl(micfg, true), micfg);
            HtmlDocument doc = Loaded(page);
            // HtmlVaildate checks the page fields against the item's config and leaves the first
            // error found in vlmsg.errmsg.
            ValidateDo vd = new ValidateDo();
            doc.All["mat_name"].SetAttribute("value", "钢筋");
            Assert.True(vd.HtmlVaildate(doc, micfg));
            // With two bad fields the number check on price is reported first; once price is
            // fixed, 1.5 fails the integer check on parent.
            doc.All["mat_price"].SetAttribute("value", "12元");
            doc.All["mat_parent"].SetAttribute("value", "1.5");
            Assert.False(vd.HtmlVaildate(doc, micfg));
            Assert.Equal("单价必须是数字", vd.vlmsg.errmsg);
            doc.All["mat_price"].SetAttribute("value", "12");
            Assert.False(vd.HtmlVaildate(doc, micfg));
            Assert.Equal("上级材料主键必须是整数", vd.vlmsg.errmsg);
            doc.All["mat_parent"].SetAttribute("value", "");
            // 51 characters exceed the 50 limit; the emptied parent field passes, so an empty
            // field is not held to the integer rule.
            doc.All["mat_name"].SetAttribute("value", new string('长', 51));
            Assert.False(vd.HtmlVaildate(doc, micfg));
            Assert.Equal("名称长度不能超过50", vd.vlmsg.errmsg);
        }
    }
}
