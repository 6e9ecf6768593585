// Stand-in for DevComponents.DotNetBar, which no package registry serves. Only the members this
// program calls, built on the plain Windows Forms controls: buttons that draw their own text and
// show their radio sub-items as a drop-down, labels, panels, and a tab control that draws a header
// for each tab, each tab holding one content panel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle { Office2000, OfficeXP, Office2003, VS2005, Office2007, StyleManagerControlled, VS = VS2005, Office = Office2003 }
    public enum eImagePosition { Left, Right, Top, Bottom }
    public enum eColorSchemePart { None, PanelBorder, PanelText, PanelBackground }
    public enum eCheckBoxStyle { CheckBox, RadioButton }

    public class BaseItem
    {
        public string Text { get; set; }
        public string Name { get; set; }
    }

    public class SubItemsCollection : List<BaseItem> { }

    public class ButtonX : Button
    {
        /// <summary>
        /// Style, ImagePosition and Tooltip are only stored: this stub paints a plain system button
        /// and shows no tooltip, while DotNetBar's ButtonX draws in the chosen style and shows its
        /// Tooltip on hover.
        /// </summary>
        public eDotNetBarStyle Style { get; set; }
        public eImagePosition ImagePosition { get; set; }
        public string Tooltip { get; set; }
        public SubItemsCollection SubItems { get; } = new SubItemsCollection();
        private const int ArrowWidth = 12;
        private ContextMenuStrip _drop;

        /// <summary>Draws the text centred with no padding, so it reads at the designed size (18 px high);
        /// with sub-items, a drop-down arrow at the right.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            ControlPaint.DrawButton(e.Graphics, ClientRectangle, ButtonState.Normal);
            int arrow = SubItems.Count > 0 ? ArrowWidth : 0;
            if (arrow > 0)
            {
                int x = Width - arrow + 2, y = Height / 2 - 1;
                e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(0, 0, Width - arrow, Height), Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
        }

        /// <summary>A press on the arrow opens the sub-items as a drop-down instead of clicking the button;
        /// choosing a radio item checks it and unchecks the others.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (SubItems.Count == 0 || e.X < Width - ArrowWidth) { base.OnMouseDown(e); return; }
            _drop = _drop ?? new ContextMenuStrip();
            _drop.Items.Clear();
            foreach (BaseItem item in SubItems)
            {
                var box = item as CheckBoxItem;
                var mi = new ToolStripMenuItem(item.Text) { Checked = box != null && box.Checked };
                if (box != null) mi.Click += delegate
                {
                    bool radio = box.CheckBoxStyle == eCheckBoxStyle.RadioButton;
                    if (radio) foreach (BaseItem other in SubItems) if (other != box && other is CheckBoxItem) ((CheckBoxItem)other).Checked = false;
                    box.Checked = radio || !box.Checked;
                };
                _drop.Items.Add(mi);
            }
            _drop.Show(this, 0, Height);
        }
    }

    public class LabelX : Label
    {
    }

    public class ColorPart
    {
        public Color Color { get; set; }
        public eColorSchemePart ColorSchemePart { get; set; }
    }

    public class ItemStyle
    {
        public StringAlignment Alignment { get; set; }
        public ColorPart BackColor1 { get; } = new ColorPart();
        public ColorPart BackColor2 { get; } = new ColorPart();
        public ColorPart BorderColor { get; } = new ColorPart();
        public ColorPart ForeColor { get; } = new ColorPart();
        public int GradientAngle { get; set; }
    }

    public class PanelEx : Panel
    {
        /// <summary>
        /// CanvasColor and Style are only stored and never painted, unlike DotNetBar's PanelEx,
        /// which draws its background, border and text colours from them.
        /// </summary>
        public Color CanvasColor { get; set; }
        public ItemStyle Style { get; } = new ItemStyle();
    }

    public class CheckBoxChangeEventArgs : EventArgs
    {
        public CheckBoxChangeEventArgs(CheckBoxItem oldChecked, CheckBoxItem newChecked) { OldChecked = oldChecked; NewChecked = newChecked; }
        public CheckBoxItem OldChecked { get; }
        public CheckBoxItem NewChecked { get; }
    }
    public delegate void CheckBoxChangeEventHandler(object sender, CheckBoxChangeEventArgs e);

    public class CheckBoxItem : BaseItem
    {
        private bool _checked;
        public eCheckBoxStyle CheckBoxStyle { get; set; }
        public event CheckBoxChangeEventHandler CheckedChanged;
        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Only a change to true raises CheckedChanged here, and OldChecked is always null,
                // whereas DotNetBar raises it on every change of Checked.
                if (_checked == value) return;
                _checked = value;
                if (value) CheckedChanged?.Invoke(this, new CheckBoxChangeEventArgs(null, this));
            }
        }
    }

    public class TabItem
    {
        public TabItem(TabControl owner, TabControlPanel panel) { Owner = owner; AttachedControl = panel; }
        public TabControl Owner { get; }
        public TabControlPanel AttachedControl { get; }
        public string Name { get; set; }
        public string Text { get; set; }
        public object Tag { get; set; }
    }

    public class TabControlPanel : Panel
    {
        public TabItem TabItem { get; set; }
    }

    public class TabsCollection : IEnumerable
    {
        private readonly TabControl _owner;
        private readonly List<TabItem> _list = new List<TabItem>();
        internal TabsCollection(TabControl owner) { _owner = owner; }
        public int Count { get { return _list.Count; } }
        public TabItem this[int index] { get { return _list[index]; } }
        public TabItem this[string name] { get { return _list.Find(t => t.Name == name); } }
        public bool Contains(string name) { return this[name] != null; }
        public void Add(TabItem tab) { _list.Add(tab); _owner.Controls.Add(tab.AttachedControl); _owner.SelectedTab = tab; }
        public void Remove(TabItem tab)
        {
            _list.Remove(tab);
            _owner.Controls.Remove(tab.AttachedControl);
            if (_owner.SelectedTab == tab) _owner.SelectedTab = _list.Count > 0 ? _list[_list.Count - 1] : null;
            _owner.Invalidate();
        }
        public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class TabControl : Control
    {
        private TabItem _selected;
        public TabControl() { Tabs = new TabsCollection(this); }
        public TabsCollection Tabs { get; }
        public TabItem SelectedTab
        {
            get { return _selected; }
            set
            {
                _selected = value;
                foreach (TabItem t in Tabs) t.AttachedControl.Visible = t == value;
                Invalidate();
            }
        }
        private int HeaderHeight { get { return Font.Height + 8; } }
        /// <summary>The panels fill the control below the header strip.</summary>
        public override Rectangle DisplayRectangle
        {
            get { return new Rectangle(0, HeaderHeight, ClientSize.Width, Math.Max(0, ClientSize.Height - HeaderHeight)); }
        }

        /// <summary>The header boxes of the tabs, left to right, each as wide as its text.</summary>
        private Rectangle[] Headers()
        {
            var boxes = new Rectangle[Tabs.Count];
            for (int i = 0, x = 0; i < boxes.Length; x += boxes[i++].Width)
                boxes[i] = new Rectangle(x, 2, TextRenderer.MeasureText(Tabs[i].Text ?? "", Font).Width + 16, HeaderHeight - 2);
            return boxes;
        }

        /// <summary>Draws a header with its text for each tab; the selected one is white and open at the bottom.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle[] boxes = Headers();
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, HeaderHeight - 1, Width, HeaderHeight - 1);
            for (int i = 0; i < boxes.Length; i++)
            {
                Rectangle b = boxes[i];
                bool selected = Tabs[i] == _selected;
                e.Graphics.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, b);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, b.X, b.Y, b.Width - 1, b.Height - 1);
                if (selected) e.Graphics.DrawLine(SystemPens.Window, b.X + 1, b.Bottom - 1, b.Right - 2, b.Bottom - 1);
                TextRenderer.DrawText(e.Graphics, Tabs[i].Text, Font, b, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }

        /// <summary>A click on a header selects its tab.</summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Rectangle[] boxes = Headers();
            for (int i = 0; i < boxes.Length; i++) if (boxes[i].Contains(e.Location)) SelectedTab = Tabs[i];
        }
        /// <summary>Makes a tab with its panel filling the control, and selects it.</summary>
        public TabItem CreateTab(string text)
        {
            var panel = new TabControlPanel { Dock = DockStyle.Fill };
            var tab = new TabItem(this, panel) { Text = text };
            panel.TabItem = tab;
            Tabs.Add(tab);
            return tab;
        }
    }
}
