/*
 * Runs end-to-end tests of the desktop jobs (login, main menu tabs, the material grid's totals,
 * search, delete and print, spreadsheet import and backup), each against a private copy of the
 * shipped data folder. The base class copies that folder into a fresh temporary directory, points
 * UtilityStore.DataDir at it and runs the schema and template checks in its constructor, so every
 * test starts from upgraded data, and Dispose deletes the folder. Helpers save materials through
 * ActionTemplate, build a grid view inside a shown host form with a CostPanel after it, reach
 * private members by reflection, and press OK on modal boxes raised by the tested actions.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cost.BLL;
using Cost.DAL;
using Cost.Model;
using Cost.Utility;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace Cost.Tests
{
    /// <summary>A copy of the program's shipped data folder, brought to version at first start, for each test.</summary>
    public abstract class ShippedDataTest : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, and xUnit builds a new class instance for each test, so no two
        /// tests share a data folder.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "cost-" + Guid.NewGuid().ToString("N"));

        protected ShippedDataTest()
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                // Keeps each path relative to the data folder; the +1 drops the separator after
                // it, so source\sub\a.db becomes Dir\sub\a.db.
                string target = Path.Combine(Dir, file.Substring(source.Length + 1));
                // Subfolders are created first because File.Copy does not create missing
                // directories.
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // Set before the checks below so they run against the copied files rather than the
            // shipped ones.
            UtilityStore.DataDir = Dir;
            UtilityFaceForm.clear();
            // CheckUpdate runs before CheckTemplate, the same order the first-start test in
            // StorageTests uses.
            CheckDb check = new CheckDb();
            check.CheckUpdate();
            check.CheckTemplate();
        }

        public void Dispose()
        {
            // Pooled SQLite connections can keep the database file open, so the pools are cleared
            // before the recursive delete, which could otherwise fail on a locked file.
            Mono.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(Dir, true);
        }

        protected static Material SaveMaterial(string name, double price, Material parent = null)
        {
            // Unit and date are fixed so callers give only name, price and an optional parent; the
            // parent link is what later makes the delete test refuse to remove the parent.
            Material m = new Material { mat_name = name, mat_price = price, mat_unit = "个", mat_parent = parent, mat_date = DateTime.Today };
            ActionTemplate act = new ActionTemplate();
            act.Save(m);
            // The session is closed after each save so every helper call stands alone and leaves
            // no open session for the code under test.
            act.closeSession();
            return m;
        }

        protected static MenuItemcfg Item(string name)
        {
            // Looks the item up under the base menu group; itemtext is then overwritten with the
            // same caption whatever the item name.
            MenuItemcfg micfg = UtilityMenuCfg.getMenuItemcfg("base", name);
            micfg.itemtext = "材料";
            return micfg;
        }

        protected static object Call(object target, string method, params object[] args)
        {
            // Lets tests call private event handlers such as btndelete_Click; GetMethod by name
            // throws AmbiguousMatchException on overloads and returns null for an unknown name,
            // which then fails on Invoke.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        protected static T Field<T>(object target, string name)
        {
            // Reads a private field such as gridx or _viewHash; a wrong T throws
            // InvalidCastException.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>A grid view placed in a tab page the way the main window places it, message panel last.</summary>
        protected static FrmView OpenView(out CostPanel panel, string item = "materiallist")
        {
            // The cast assumes the named item is a list item, whose control is an FrmView.
            FrmView view = (FrmView)ContentCtr.getControl(Item(item));
            Panel page = new Panel();
            // A Form can be added to another control only when TopLevel is false; otherwise
            // Controls.Add throws.
            view.TopLevel = false;
            page.Controls.Add(view);
            panel = new CostPanel();
            // Added after the view so the panel is the page's last control, and it is returned to
            // the caller so tests can read its Message.
            page.Controls.Add(panel);
            Form host = new Form();
            host.Controls.Add(page);
            // Showing the host and then the view creates their handles, so the view runs with a
            // live Parent chain as it does inside the main window.
            host.Show();
            view.Show();
            return view;
        }

        /// <summary>Answers the next message box with OK while the action runs.</summary>
        protected static void AnsweringOk(Action action)
        {
            // A WinForms timer ticks on the UI thread's message loop, which a modal box keeps
            // pumping, so ticks still fire while the action is blocked in ShowDialog.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Only modal forms with an AcceptButton are clicked; ToList copies the list first
                // because clicking closes a form and would change Application.OpenForms during
                // enumeration.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.AcceptButton != null).ToList())
                {
                    // The timer stops on the first tick that finds a box, so boxes raised later in
                    // the same action are not answered.
                    timer.Stop();
                    f.AcceptButton.PerformClick();
                }
            };
            timer.Start();
            // The timer is disposed even when the action throws, so it cannot click boxes
            // belonging to a later test.
            try { action(); }
            finally { timer.Dispose(); }
        }
    }

    public class JobTests : ShippedDataTest
    {
        [Fact]
        public void LoginRegistersChecksPasswordListsAndDeletesUsers()
        {
            // Logging in with an unknown user name succeeds and stores it with the typed password;
            // the same name then fails with a different password and the error text appears in
            // lblmsg.
            FrmLogin login = new FrmLogin();
            login.cbuser.Text = "wang";
            login.txtpwd.Text = "pw1";
            Assert.True(login.Login());
            login.cbuser.Text = "li";
            Assert.True(login.Login());
            login.txtpwd.Text = "wrong";
            Assert.False(login.Login());
            Assert.Equal("密码错误", login.lblmsg.Text);

            // A new login form lists the stored users; the expected order is not the order in
            // which they were added.
            FrmLogin again = new FrmLogin();
            Assert.Equal(new[] { "li", "wang" }, again.cbuser.Items.Cast<string>().ToArray());
            again.cbuser.Text = "wang";
            // DeleteUser removes the name in cbuser from both the user hashtable and the position
            // list.
            Assert.True(again.DeleteUser());
            Assert.False(new LoginUserBLL().GetHashtable().ContainsKey("wang"));
            Assert.Equal(new[] { "li" }, new LoginUserBLL().GetLoginUserPosition().ToArray());
        }

        [Fact]
        public void MainWindowMenuOpensListFormAndSettingsInTabs()
        {
            FrmMain main = new FrmMain();
            // The constructor fills the project name label from the database name.
            Assert.Equal(UtilityStore.getDbName(), UtilityMainFrm.PjName.Text);
            ToolStripMenuItem father = (ToolStripMenuItem)main.menu.Items["menu_base"];
            Assert.Equal(5, father.DropDownItems.Count);
            father.DropDownItems["menu_materiallist"].PerformClick();
            // The menu click and both OpenItem calls each add a tab named after the item, in call
            // order; each item kind brings its own control type into the tab page.
            main.OpenItem("materialsetting");
            main.OpenItem("materialform");
            DevComponents.DotNetBar.TabItem[] tabs = main.tabcontrol.Tabs.Cast<DevComponents.DotNetBar.TabItem>().ToArray();
            Assert.Equal(new[] { "materiallist", "materialsetting", "materialform" }, tabs.Select(t => t.Name).ToArray());
            Assert.IsType<FrmView>(tabs[0].AttachedControl.Controls[0]);
            Assert.IsType<FrmSettingShow>(tabs[1].AttachedControl.Controls[0]);
            Assert.IsType<CostWebBrowser>(tabs[2].AttachedControl.Controls[0]);
        }

        [Fact]
        public void ListShowsRowsTotalsAndFiltersBySearch()
        {
            SaveMaterial("钢筋", 1200.5);
            SaveMaterial("水泥", 300);
            SaveMaterial("钢板", 1000);
            CostPanel panel;
            FrmView view = OpenView(out panel);
            SourceGrid.Grid grid = Field<SourceGrid.Grid>(view, "gridx");
            // Rows: two header rows, three data rows and one totals row, so RowsCount is 6 and the
            // totals sit in row 5.
            Assert.Equal(2 + 3 + 1, grid.RowsCount);
            Assert.Equal("合计", grid[5, 0].Value);
            // Price column 5 sums 1200.5 + 300 + 1000 = 2500.5, formatted with digit grouping and
            // two decimals.
            Assert.Equal("2,500.50", grid[5, 5].Value.ToString());

            // The quick search hides the data row at index 3, the one without the searched
            // character, and the total then counts only visible rows: 1200.5 + 1000 = 2200.50.
            Field<TextBox>(view, "txtsmpsearch").Text = "钢";
            Call(view, "btnsmpsearch_Click", null, EventArgs.Empty);
            Assert.False(grid.Rows[3].Visible);
            Assert.Equal("2,200.50", grid[grid.RowsCount - 1, 5].Value.ToString());

            // A column search built over the view's column map and grid; a condition on the 名称
            // column leaves only data row 3 visible among rows 2 to 4.
            FrmSingleSearchView search = new FrmSingleSearchView(Field<SortedList>(view, "_viewHash"), grid, delegate { }, new ArrayList(), new DevComponents.DotNetBar.LabelX(), new Label());
            search.cbcolumn.SelectedItem = "名称";
            search.txtvalue.Text = "水泥";
            search.AddCondition();
            Assert.Equal(new[] { false, true, false }, new[] { 2, 3, 4 }.Select(r => grid.Rows[r].Visible).ToArray());
        }

        [Fact]
        public void DeleteRemovesTickedRowsButRefusesOneStillUsedByAnother()
        {
            Material steel = SaveMaterial("钢材", 10);
            // The second material names the first as its parent, so the first one is still in use.
            SaveMaterial("螺纹钢", 12, steel);
            Material sand = SaveMaterial("砂", 3);
            CostPanel panel;
            FrmView view = OpenView(out panel);
            SourceGrid.Grid grid = Field<SourceGrid.Grid>(view, "gridx");
            // Column 0 is the tick box; rows 2 and 4 are ticked, the row still used as a parent
            // must survive, the other is deleted, and the refusal text goes to the CostPanel
            // placed last on the page.
            grid[2, 0].Value = true;
            grid[4, 0].Value = true;
            AnsweringOk(() => Call(view, "btndelete_Click", null, EventArgs.Empty));

            ActionTemplate act = new ActionTemplate();
            Assert.NotNull(act.Get(typeof(Material), steel.id));
            Assert.Null(act.Get(typeof(Material), sand.id));
            Assert.Contains("下级材料中使用了材料 名称:钢材的信息,不能删除!", panel.Message);
        }

        [Fact]
        public void PrintShowsPreviewOfTheTickedColumnsInPlaceOfTheList()
        {
            // Forty rows make the printout run past one page.
            for (int i = 0; i < 40; i++) SaveMaterial("钢筋" + i, 1200.5);
            CostPanel panel;
            FrmView view = OpenView(out panel);
            Control page = view.Parent;
            AnsweringOk(() => Call(view, "btnPrint_Click", null, EventArgs.Empty));
            // The preview is expected as a control on the list's own page, not as a separate
            // window.
            PrintPreviewDialog preview = page.Controls.OfType<PrintPreviewDialog>().Single();
            System.Drawing.Printing.PreviewPrintController pages = new System.Drawing.Printing.PreviewPrintController();
            // A PreviewPrintController renders pages into memory instead of a printer so they can
            // be counted.
            preview.Document.PrintController = pages;
            preview.Document.Print();
            int count = pages.GetPreviewPageInfo().Length;
            Assert.True(count > 1);
            // Printing a second time must give the same page count, which holds only if the
            // document starts again from the first row each run.
            preview.Document.Print();
            Assert.Equal(count, pages.GetPreviewPageInfo().Length);
            preview.Close();
            // Closing the preview must leave the view on the same page.
            Assert.Same(page, view.Parent);
        }

        [Fact]
        public void ImportWritesTemplateAndSavesFilledRowsRefusingMissingRequired()
        {
            string file = Path.Combine(Dir, "material.xls");
            // GetTemplate writes the Excel template for the material item into the stream, which
            // the test then reads back with NPOI.
            UtilityHtmlOrXmlFace.GetTemplate("material", new FileStream(file, FileMode.Create, FileAccess.Write));
            HSSFWorkbook book;
            using (FileStream fs = File.OpenRead(file)) book = new HSSFWorkbook(fs);
            ISheet sheet = book.GetSheetAt(0);
            // Header row 0 has 名称 in column 1; the filled data row sets column 1 (name) and column
            // 3 (price).
            Assert.Equal("名称", sheet.GetRow(0).GetCell(1).StringCellValue);
            IRow row = sheet.CreateRow(1);
            row.CreateCell(1).SetCellValue("石子");
            row.CreateCell(3).SetCellValue(45.5);
            using (FileStream fs = new FileStream(file, FileMode.Create)) book.Write(fs);

            // SaveDataFromTmp reads the filled rows of the sheet and saves each as a Material.
            Cost.Factory.BsnsFactory.CreateTmp().SaveDataFromTmp(file, "material");
            Material m = (Material)new ActionTemplate().LoadAll(typeof(Material))[0];
            Assert.Equal("石子", m.mat_name);
            Assert.Equal(45.5, m.mat_price);

            // Row 2 sets only column 0, so its required name is empty; the import throws and the
            // count stays 1, so neither row of this second run is kept.
            sheet.CreateRow(2).CreateCell(0).SetCellValue("CL2");
            using (FileStream fs = new FileStream(file, FileMode.Create)) book.Write(fs);
            Assert.Throws<InvalidDataException>(() => Cost.Factory.BsnsFactory.CreateTmp().SaveDataFromTmp(file, "material"));
            Assert.Equal(1, new ActionTemplate().LoadAll(typeof(Material)).Count);
        }

        [Fact]
        public void BackupCopiesDatabaseIntoProjectFolderUpToItsSetting()
        {
            SaveMaterial("钢筋", 1);
            string target = Path.Combine(Dir, "bak");
            AutoBakBLL bak = new AutoBakBLL();
            // The first BackUp runs before any setting has been saved.
            bak.BackUp();
            Directory.CreateDirectory(target);
            // With the first flag false no folder is written; with it true the copy goes to a
            // folder named after the database and the project's unique id.
            bak.SaveSetting(false, 2, 1, target);
            bak.BackUp();
            Assert.Empty(Directory.GetDirectories(target));

            bak.SaveSetting(true, 2, 1, target);
            bak.BackUp();
            string folder = Path.Combine(target, UtilityStore.getDbName() + "_" + new ProjectInfoBLL().getPjInfo().pjif_uqid);
            Assert.Single(Directory.GetFiles(folder));
            // A second BackUp with the same setting still leaves a single file in the folder.
            bak.BackUp();
            Assert.Single(Directory.GetFiles(folder));
        }
    }
}
