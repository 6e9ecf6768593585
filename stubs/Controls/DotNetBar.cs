// Stand-in for DevComponents.DotNetBar, which no package registry serves. Only the members this
// program calls, built on the plain Windows Forms controls: buttons, labels, panels, radio sub-items
// and a tab control whose tabs each hold one content panel.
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
        public eDotNetBarStyle Style { get; set; }
        public eImagePosition ImagePosition { get; set; }
        public string Tooltip { get; set; }
        public SubItemsCollection SubItems { get; } = new SubItemsCollection();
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
            }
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
