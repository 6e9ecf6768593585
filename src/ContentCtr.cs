using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Cost.IDAL;
using Cost.Model;
using Cost.Model.Fctn;
using Cost.Utility;
using SourceGrid;

namespace Cost.BLL
{
    /// <summary>
    /// Creates the content of a menu item: its HTML form, its grid view, its settings page, and the
    /// message panel that the item's screens share.
    /// </summary>
    public static class ContentCtr
    {
        private static readonly Dictionary<string, CostPanel> _panels = new Dictionary<string, CostPanel>();
        private static readonly Dictionary<string, FrmView> _views = new Dictionary<string, FrmView>();

        /// <summary>A browser on the item's form page; isNavigate is true for a new record.</summary>
        public static Control getWebContentCtl(MenuItemcfg micfg, bool isNavigate)
        {
            CostWebBrowser wb = new CostWebBrowser(micfg, isNavigate);
            wb.DocumentText = new HtmlFaceDo().GetHtmlContent(micfg);
            return wb;
        }

        public static Control getInfoPanel(MenuItemcfg micfg)
        {
            CostPanel panel;
            if (!_panels.TryGetValue(micfg.itemname, out panel) || panel.IsDisposed)
                _panels[micfg.itemname] = panel = new CostPanel();
            return panel;
        }

        /// <summary>The item's content as the menu config names it: "view", "setting" or the form page.</summary>
        public static Control getControl(MenuItemcfg micfg)
        {
            if (micfg.content == "view")
            {
                FrmView view = new FrmView(micfg);
                _views[micfg.itemname] = view;
                return view;
            }
            if (micfg.content == "setting")
            {
                MenuItemcfg inner = (MenuItemcfg)micfg.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(micfg, null);
                inner.content = "web";
                return new FrmSettingShow(inner);
            }
            return getWebContentCtl(micfg, true);
        }

        public static Control getModelControl(string fatherName)
        {
            return new ModelImageBrowser(fatherName);
        }

        /// <summary>The item's grid view, the open one where there is one.</summary>
        public static Control getViewContent(MenuItemcfg micfg)
        {
            FrmView view;
            if (!_views.TryGetValue(micfg.itemname, out view) || view.IsDisposed)
                _views[micfg.itemname] = view = new FrmView(micfg);
            return view;
        }
    }

    public class ProjectInfoBLL
    {
        public ProjectInfo getPjInfo()
        {
            return Cost.Factory.BsnsFactory.CreateProjectDAL().GetProjectInfo();
        }
    }

    /// <summary>
    /// Sets up a page of a form: each element whose id is a property of the model type and that
    /// has an "InitType" attribute is initialised by that type.
    /// </summary>
    public static class HtmlElementInitDo
    {
        public static void HtmlElementInit(CostWebBrowser wb, Type t, bool isNavigate)
        {
            HtmlDocument hdoc = wb.Document;
            foreach (System.Reflection.PropertyInfo p in t.GetProperties())
            {
                HtmlElement ele = hdoc.All[p.Name];
                if (ele != null && !string.IsNullOrEmpty(ele.GetAttribute("InitType")))
                    HtmlElementInit(ele.GetAttribute("InitType"), ele, hdoc);
            }
        }

        /// <summary>
        /// select: options from the "options" attribute (comma separated); burnnum: a running number
        /// from the "prefix" attribute and the time; dateform: today's date; fkform: read-only, filled
        /// by a pick; subtracter: the "minuend" element's value less the "subtrahend" element's;
        /// actbtn: shown as a button. An element that already has a value keeps it.
        /// </summary>
        public static void HtmlElementInit(string initType, HtmlElement ele, HtmlDocument hdoc)
        {
            string value = ele.GetAttribute("value");
            switch (initType)
            {
                case "select":
                    if (ele.Children.Count == 0 && !string.IsNullOrEmpty(ele.GetAttribute("options")))
                        foreach (string option in ele.GetAttribute("options").Split(','))
                        {
                            HtmlElement opt = hdoc.CreateElement("option");
                            opt.SetAttribute("value", option);
                            opt.InnerText = option;
                            ele.AppendChild(opt);
                        }
                    break;
                case "burnnum":
                    if (string.IsNullOrEmpty(value) && (!UtilityMember.IsMultNum || UtilityMember.IsFirst))
                        ele.SetAttribute("value", ele.GetAttribute("prefix") + UtilityFileOpt.burndatename());
                    break;
                case "dateform":
                    if (string.IsNullOrEmpty(value)) ele.SetAttribute("value", DateTime.Today.ToString("yyyy-MM-dd"));
                    break;
                case "fkform":
                    ele.SetAttribute("readonly", "readonly");
                    break;
                case "subtracter":
                    HtmlElement minuend = hdoc.GetElementById(ele.GetAttribute("minuend"));
                    HtmlElement subtrahend = hdoc.GetElementById(ele.GetAttribute("subtrahend"));
                    decimal a, b;
                    if (minuend != null && subtrahend != null && decimal.TryParse(minuend.GetAttribute("value"), out a) && decimal.TryParse(subtrahend.GetAttribute("value"), out b))
                        ele.SetAttribute("value", (a - b).ToString(CultureInfo.InvariantCulture));
                    break;
                case "actbtn":
                    ele.SetAttribute("type", "button");
                    break;
            }
        }
    }

    public static class CompareFactory
    {
        public static IComparer ListIntDESC()
        {
            return new IntDescComparer();
        }

        public static IGridCompare GridxCompare()
        {
            return new GridxComparer();
        }

        private class IntDescComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return Convert.ToInt32(y).CompareTo(Convert.ToInt32(x));
            }
        }

        /// <summary>Compares cell values as numbers where both are numbers, else as text, in the direction set.</summary>
        private class GridxComparer : IGridCompare
        {
            public bool Asc { get; set; }

            public int Compare(object x, object y)
            {
                object vx = x, vy = y;
                if (x is SourceGrid.Cells.ICell) vx = ((SourceGrid.Cells.ICell)x).Value;
                if (y is SourceGrid.Cells.ICell) vy = ((SourceGrid.Cells.ICell)y).Value;
                decimal dx, dy;
                int result = decimal.TryParse(Convert.ToString(vx), out dx) && decimal.TryParse(Convert.ToString(vy), out dy)
                    ? dx.CompareTo(dy) : string.Compare(Convert.ToString(vx), Convert.ToString(vy), StringComparison.CurrentCulture);
                return Asc ? result : -result;
            }
        }
    }

    /// <summary>The print dialog of a grid view: the columns ticked go into the list, as grid positions.</summary>
    public class PrintSetting : Form
    {
        public CheckedListBox clbcolumns = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public PrintSetting(Grid grid, IList colposition)
        {
            Text = "打印设置";
            int header = grid.FixedRows - 1;
            for (int c = 0; c < grid.ColumnsCount; c++)
                clbcolumns.Items.Add(grid[header < 0 ? 0 : header, c] == null ? "" : Convert.ToString(grid[header < 0 ? 0 : header, c].Value), grid.Columns[c].Visible);
            Button ok = new Button { Text = "打印", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += delegate { foreach (int c in clbcolumns.CheckedIndices) colposition.Add(c); };
            Controls.Add(clbcolumns);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }

    /// <summary>The print dialog of a statistics form: the grids ticked are queued for printing.</summary>
    public class StatPrintSetting : Form
    {
        public CheckedListBox clbgrids = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public StatPrintSetting(Queue queue, Grid[] grids)
        {
            Text = "打印设置";
            foreach (Grid g in grids) clbgrids.Items.Add(g.Name, true);
            Button ok = new Button { Text = "打印", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += delegate { foreach (int i in clbgrids.CheckedIndices) queue.Enqueue(grids[i]); };
            Controls.Add(clbgrids);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
