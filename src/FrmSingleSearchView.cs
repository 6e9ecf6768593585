using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Cost.Model;
using Cost.Utility;
using DevComponents.DotNetBar;
using SourceGrid;

namespace Cost.BLL
{
    /// <summary>
    /// The search dialog of a grid view: picks a column and a value, keeps the conditions in cdslist
    /// (each a string[2] {column name, value}), shows only the data rows that match every condition
    /// and refreshes the totals through the callback.
    /// </summary>
    public class FrmSingleSearchView : Form
    {
        private readonly SortedList _viewHash;
        private readonly Grid _gridx;
        private readonly EventHandler _addTotleRow;
        private readonly IList _cdslist;
        private readonly LabelX _searchtextlab;
        private readonly Label _orginlab;
        public ComboBox cbcolumn = new ComboBox();
        public TextBox txtvalue = new TextBox();

        public FrmSingleSearchView(SortedList viewHash, Grid gridx, EventHandler addTotleRow, IList cdslist, LabelX searchtextlab, Label orginlab)
        {
            _viewHash = viewHash;
            _gridx = gridx;
            _addTotleRow = addTotleRow;
            _cdslist = cdslist;
            _searchtextlab = searchtextlab;
            _orginlab = orginlab;
            Text = "查询";
            ClientSize = new Size(360, 80);
            cbcolumn.DropDownStyle = ComboBoxStyle.DropDownList;
            cbcolumn.SetBounds(8, 8, 120, 21);
            foreach (ViewCol vc in viewHash.Values) cbcolumn.Items.Add(vc.name);
            if (cbcolumn.Items.Count > 0) cbcolumn.SelectedIndex = 0;
            txtvalue.SetBounds(136, 8, 216, 21);
            Button btnok = new Button { Text = "查询", DialogResult = DialogResult.OK };
            btnok.SetBounds(136, 44, 104, 26);
            btnok.Click += delegate { AddCondition(); };
            Button btnclear = new Button { Text = "全部", DialogResult = DialogResult.OK };
            btnclear.SetBounds(248, 44, 104, 26);
            btnclear.Click += delegate { ClearCondition(); };
            Controls.AddRange(new Control[] { cbcolumn, txtvalue, btnok, btnclear });
            AcceptButton = btnok;
        }

        public void AddCondition()
        {
            if (cbcolumn.SelectedItem != null && txtvalue.Text.Length > 0)
                _cdslist.Add(new string[] { cbcolumn.SelectedItem.ToString(), txtvalue.Text });
            Filter();
        }

        public void ClearCondition()
        {
            _cdslist.Clear();
            Filter();
        }

        /// <summary>A data row stays visible when every condition's value stands in its column's text.</summary>
        private void Filter()
        {
            string text = "";
            for (int r = _gridx.FixedRows; r < _gridx.RowsCount; r++)
            {
                if (_gridx[r, 0] != null && Convert.ToString(_gridx[r, 0].Value) == "合计") continue;
                bool show = true;
                foreach (string[] cds in _cdslist)
                {
                    ViewCol vc = (ViewCol)_viewHash[UtilityItemView.getColPostion(cds[0], _viewHash)];
                    object value = _gridx[r, _gridx.Columns.IndexOf(vc.gdcolumn)].Value;
                    if (Convert.ToString(value).IndexOf(cds[1]) == -1) show = false;
                }
                _gridx.Rows[r].Visible = show;
            }
            foreach (string[] cds in _cdslist) text += (text.Length > 0 ? " 并且 " : "") + cds[0] + " 包含 " + cds[1];
            _searchtextlab.Text = text.Length > 0 ? text : "全部";
            _orginlab.Text = "";
            _addTotleRow(null, null);
        }
    }

    /// <summary>
    /// Formats of the totals and money cells of a grid view.
    /// </summary>
    public class ItemViewStat
    {
        /// <summary>Two decimals with thousands separators, e.g. 1234.5 gives "1,234.50".</summary>
        public string GetMoneyFormat(decimal value)
        {
            return value.ToString("#,##0.00", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The diagram page of a function group: a browser on the group's model page whose "btnshow"
    /// button opens the item named in the page.
    /// </summary>
    public class ModelImageBrowser : WebBrowser
    {
        public ModelImageBrowser(string fatherName)
        {
            Name = "model" + fatherName;
            Dock = DockStyle.Fill;
            DocumentCompleted += delegate { new HtmlModelInitDo(this); };
            DocumentText = Cost.Factory.BsnsFactory.CreateHtmlFace().GetHtmlModelContent(fatherName);
        }
    }
}
