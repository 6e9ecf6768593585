// Stand-in for the SourceGrid and DevAge grid libraries, which no package registry serves.
// Only the members this program calls: a grid that keeps its cells in memory, rows and columns
// with visibility, selection, sorting events, and CSV/HTML/image exporters over the cell values.
// It draws its cells as plain text boxes, sizing the columns to their text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SourceGrid
{
    public enum GridSelectionMode { Cell, Row, Column }
    public enum CellOptimizeMode { Default, ForRows, ForColumns }

    public struct Position
    {
        public Position(int row, int column) { Row = row; Column = column; }
        public int Row;
        public int Column;
    }

    public struct Range
    {
        public Range(Position start, Position end) { Start = start; End = end; }
        public Range(int startRow, int startCol, int endRow, int endCol) : this(new Position(startRow, startCol), new Position(endRow, endCol)) { }
        public Position Start;
        public Position End;
        public int[] GetRowsIndex()
        {
            var rows = new List<int>();
            for (int r = Start.Row; r <= End.Row && End.Row >= 0; r++) rows.Add(r);
            return rows.ToArray();
        }
    }

    public struct CellContext
    {
        public CellContext(GridVirtual grid, Position position) { Grid = grid; Position = position; }
        public GridVirtual Grid;
        public Position Position;
        public Range CellRange { get { return new Range(Position, Position); } }
        public Cells.ICell Cell { get { return ((Grid)Grid)[Position.Row, Position.Column]; } }
    }

    public class SortRangeRowsEventArgs : EventArgs
    {
        public SortRangeRowsEventArgs(Range range, int keyColumn, bool ascending, IComparer cellComparer)
        { Range = range; KeyColumn = keyColumn; Ascending = ascending; CellComparer = cellComparer; }
        public Range Range { get; }
        public int KeyColumn { get; }
        public bool Ascending { get; }
        public IComparer CellComparer { get; }
    }
    public delegate void SortRangeRowsEventHandler(object sender, SortRangeRowsEventArgs e);

    public class RowInfo
    {
        public bool Visible { get; set; } = true;
        public int Height { get; set; } = 20;
        internal Dictionary<int, Cells.ICell> Cells = new Dictionary<int, Cells.ICell>();
    }
    public class ColumnInfo
    {
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 80;
    }

    public abstract class RowsBase
    {
        public abstract int Count { get; }
        public abstract bool IsRowVisible(int row);
    }
    public abstract class ColumnsBase
    {
        public abstract int Count { get; }
        public abstract bool IsColumnVisible(int column);
    }

    public class Selection
    {
        private readonly GridVirtual _grid;
        private readonly SortedSet<int> _rows = new SortedSet<int>();
        internal Selection(GridVirtual grid) { _grid = grid; }
        /// <summary>
        /// Border is only stored and selected rows are painted like the others, while SourceGrid
        /// draws the selection highlighted with this border.
        /// </summary>
        public DevAge.Drawing.RectangleBorder Border { get; set; } = new DevAge.Drawing.RectangleBorder(1);
        public bool EnableMultiSelection { get; set; } = true;
        public Position ActivePosition { get; set; } = new Position(-1, -1);
        public void SelectRow(int row, bool select)
        {
            if (select) { if (!EnableMultiSelection) _rows.Clear(); _rows.Add(row); ActivePosition = new Position(row, 0); }
            else _rows.Remove(row);
        }
        public Range GetSelectionRegion()
        {
            if (_rows.Count == 0) return new Range(0, 0, -1, -1);
            return new Range(_rows.Min, 0, _rows.Max, _grid.ColumnsCountInternal - 1);
        }
    }

    public abstract class GridVirtual : Control
    {
        protected GridVirtual() { Selection = new Selection(this); }
        public Selection Selection { get; }
        /// <summary>
        /// SelectionMode, OptimizeMode, BorderStyle and ToolTipText are only stored: clicks select
        /// a whole row, no border is drawn and no tooltip shows, unlike SourceGrid, which acts on
        /// each of them.
        /// </summary>
        public GridSelectionMode SelectionMode { get; set; }
        public CellOptimizeMode OptimizeMode { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public string ToolTipText { get; set; }
        public bool AutoStretchColumnsToFitWidth { get; set; }
        /// <summary>
        /// FixedRows only keeps clicks on those rows from selecting, and FixedColumns is only
        /// stored; this stub does not scroll, unlike SourceGrid, where fixed rows and columns stay
        /// in view while the rest scrolls.
        /// </summary>
        public int FixedRows { get; set; }
        public int FixedColumns { get; set; }
        internal abstract int ColumnsCountInternal { get; }
        internal abstract int RowsCountInternal { get; }
        internal abstract object ValueAt(int row, int col);
        internal abstract bool Visible(int row, int col);
        public Range CompleteRange { get { return new Range(0, 0, RowsCountInternal - 1, ColumnsCountInternal - 1); } }
        public event SortRangeRowsEventHandler SortingRangeRows;
        public event SortRangeRowsEventHandler SortedRangeRows;
        protected void OnSortingRangeRows(SortRangeRowsEventArgs e) { SortingRangeRows?.Invoke(this, e); }
        protected void OnSortedRangeRows(SortRangeRowsEventArgs e) { SortedRangeRows?.Invoke(this, e); }
        public virtual void AutoSizeCells() { }
    }

    public class Grid : GridVirtual
    {
        public static int MaxSpan { get; set; } = 10;
        private readonly GridRows _rows;
        private readonly GridColumns _columns;

        public Grid() { _rows = new GridRows(this); _columns = new GridColumns(); }

        public class GridRow : RowInfo { }

        public GridRows Rows { get { return _rows; } }
        public GridColumns Columns { get { return _columns; } }
        public int RowsCount { get { return _rows.Count; } set { _rows.SetCount(value); } }
        public int ColumnsCount { get { return _columns.Count; } set { _columns.SetCount(value); } }
        internal override int ColumnsCountInternal { get { return ColumnsCount; } }
        internal override int RowsCountInternal { get { return RowsCount; } }

        public Cells.ICell this[int row, int col]
        {
            get
            {
                // A position covered by a spanning cell gives that cell.
                Cells.ICell c;
                // RowSpan is not used: only column spans cover other positions, here and in
                // painting, while SourceGrid also spans cells down over rows.
                if (_rows[row].Cells.TryGetValue(col, out c)) return c;
                foreach (var kv in _rows[row].Cells) if (kv.Key < col && kv.Key + kv.Value.ColumnSpan > col) return kv.Value;
                return null;
            }
            set
            {
                if (col >= ColumnsCount) ColumnsCount = col + 1;
                if (value == null) _rows[row].Cells.Remove(col);
                else { _rows[row].Cells[col] = value; value.Bind(this, row, col); }
                Invalidate();
            }
        }

        internal override object ValueAt(int row, int col) { var c = this[row, col]; return c == null ? null : c.Value; }
        internal override bool Visible(int row, int col) { return _rows.IsRowVisible(row) && _columns.IsColumnVisible(col); }

        /// <summary>Sorts the rows of the range by the key column, raising the sort events around it.</summary>
        public void SortRangeRows(Range range, int keyColumn, bool ascending, IComparer cellComparer)
        {
            var e = new SortRangeRowsEventArgs(range, keyColumn, ascending, cellComparer);
            OnSortingRangeRows(e);
            _rows.Sort(range.Start.Row, range.End.Row - range.Start.Row + 1, keyColumn, ascending, cellComparer);
            OnSortedRangeRows(e);
        }

        /// <summary>Sizes each column to the widest text of its own (unspanned) cells in the visible rows;
        /// with AutoStretchColumnsToFitWidth, the spare width is shared out over the visible columns.</summary>
        public override void AutoSizeCells()
        {
            int total = 0, shown = 0;
            for (int c = 0; c < ColumnsCount; c++)
            {
                int w = 20;
                for (int r = 0; r < RowsCount; r++)
                {
                    Cells.ICell cell;
                    if (Rows[r].Visible && _rows[r].Cells.TryGetValue(c, out cell) && cell.ColumnSpan == 1)
                        w = Math.Max(w, TextRenderer.MeasureText(cell.DisplayText, Font).Width + 8);
                }
                Columns[c].Width = w;
                if (Columns[c].Visible) { total += w; shown++; }
            }
            int spare = ClientSize.Width - total;
            if (AutoStretchColumnsToFitWidth && spare > 0)
                for (int c = 0; c < ColumnsCount; c++)
                    if (Columns[c].Visible) { int add = spare / shown--; Columns[c].Width += add; spare -= add; }
            Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (AutoStretchColumnsToFitWidth) AutoSizeCells();
        }

        /// <summary>Draws the visible rows and columns as plain text boxes; a spanning cell covers its columns
        /// and each text is clipped to its cell.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = 0;
            for (int r = 0; r < RowsCount && y < Height; r++)
            {
                if (!Rows[r].Visible) continue;
                int x = 0;
                for (int c = 0; c < ColumnsCount; c++)
                {
                    if (!Columns[c].Visible) continue;
                    Cells.ICell cell = this[r, c];
                    bool origin = cell != null && _rows[r].Cells.ContainsKey(c);
                    int w = 0;
                    for (int s = c; s < Math.Min(ColumnsCount, c + (origin ? cell.ColumnSpan : 1)); s++) if (Columns[s].Visible) w += Columns[s].Width;
                    Rectangle box = new Rectangle(x, y, w, Rows[r].Height);
                    if (origin || cell == null) e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
                    if (origin) TextRenderer.DrawText(e.Graphics, cell.DisplayText, Font, box, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += Columns[c].Width;
                }
                y += Rows[r].Height;
            }
        }

        /// <summary>The cell under a point of the control, as (row, column), or (-1, -1).</summary>
        private Position PositionAt(Point p)
        {
            int y = 0;
            for (int r = 0; r < RowsCount; r++)
            {
                if (!Rows[r].Visible) continue;
                if (p.Y < (y += Rows[r].Height))
                {
                    int x = 0;
                    for (int c = 0; c < ColumnsCount; c++)
                        if (Columns[c].Visible && p.X < (x += Columns[c].Width)) return new Position(r, c);
                    break;
                }
            }
            return new Position(-1, -1);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Position p = PositionAt(e.Location);
            if (p.Row < FixedRows) return;
            Selection.SelectRow(p.Row, true);
            // A tick box cell (a bool value) changes with a click.
            if (this[p.Row, p.Column] != null && this[p.Row, p.Column].Value is bool) this[p.Row, p.Column].Value = !(bool)this[p.Row, p.Column].Value;
            PerformClick(p.Row, p.Column);
            Invalidate();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            Position p = PositionAt(e.Location);
            if (p.Row >= FixedRows) PerformDoubleClick(p.Row, p.Column);
        }

        /// <summary>Raises the double-click controllers of a cell, as a mouse double-click does.</summary>
        public void PerformDoubleClick(int row, int col)
        {
            var cell = this[row, col];
            if (cell == null) return;
            foreach (var c in cell.Controllers) c.OnDoubleClick(new CellContext(this, new Position(row, col)), EventArgs.Empty);
        }
        /// <summary>Raises the click controllers of a cell.</summary>
        public void PerformClick(int row, int col)
        {
            var cell = this[row, col];
            if (cell == null) return;
            foreach (var c in cell.Controllers) c.OnClick(new CellContext(this, new Position(row, col)), EventArgs.Empty);
        }

        public class GridRows : RowsBase, IEnumerable
        {
            private readonly Grid _grid;
            private readonly List<GridRow> _list = new List<GridRow>();
            internal GridRows(Grid grid) { _grid = grid; }
            public override int Count { get { return _list.Count; } }
            public GridRow this[int index] { get { return _list[index]; } }
            internal void SetCount(int n)
            {
                while (_list.Count > n) _list.RemoveAt(_list.Count - 1);
                while (_list.Count < n) _list.Add(new GridRow());
                _grid.Invalidate();
            }
            public void Insert(int index) { _list.Insert(index, new GridRow()); Rebind(); }
            public void Remove(int index) { _list.RemoveAt(index); Rebind(); }
            public void Clear() { _list.Clear(); _grid.Invalidate(); }
            public int IndexOf(GridRow row) { return _list.IndexOf(row); }
            public override bool IsRowVisible(int row) { return _list[row].Visible; }
            public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
            internal void Sort(int start, int count, int key, bool asc, IComparer comparer)
            {
                var part = _list.GetRange(start, count);
                var sorted = new List<GridRow>(part);
                sorted.Sort((a, b) =>
                {
                    Cells.ICell ca, cb;
                    a.Cells.TryGetValue(key, out ca); b.Cells.TryGetValue(key, out cb);
                    int r = comparer != null ? comparer.Compare(ca, cb)
                        : Comparer.Default.Compare(ca == null ? null : ca.Value, cb == null ? null : cb.Value);
                    return comparer == null && !asc ? -r : r;
                });
                for (int i = 0; i < count; i++) _list[start + i] = sorted[i];
                Rebind();
            }
            private void Rebind()
            {
                for (int r = 0; r < _list.Count; r++)
                    foreach (var kv in _list[r].Cells) kv.Value.Bind(_grid, r, kv.Key);
                _grid.Invalidate();
            }
        }

        public class GridColumns : ColumnsBase, IEnumerable
        {
            private readonly List<ColumnInfo> _list = new List<ColumnInfo>();
            public override int Count { get { return _list.Count; } }
            public ColumnInfo this[int index] { get { return _list[index]; } }
            internal void SetCount(int n)
            {
                while (_list.Count > n) _list.RemoveAt(_list.Count - 1);
                while (_list.Count < n) _list.Add(new ColumnInfo());
            }
            public void Clear() { _list.Clear(); }
            public int IndexOf(ColumnInfo col) { return _list.IndexOf(col); }
            public override bool IsColumnVisible(int column) { return _list[column].Visible; }
            public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
        }
    }
}

namespace SourceGrid.Cells
{
    public interface ICell
    {
        object Value { get; set; }
        int ColumnSpan { get; set; }
        int RowSpan { get; set; }
        Views.IView View { get; set; }
        Editors.EditorBase Editor { get; set; }
        IList<Controllers.ControllerBase> Controllers { get; }
        void AddController(Controllers.ControllerBase controller);
        void Bind(Grid grid, int row, int col);
        string DisplayText { get; }
        ColumnInfo Column { get; }
    }

    public class Cell : ICell
    {
        private readonly List<Controllers.ControllerBase> _controllers = new List<Controllers.ControllerBase>();
        public Cell() { }
        public Cell(object value) { Value = value; }
        public Cell(object value, Editors.EditorBase editor) { Value = value; Editor = editor; }
        /// <summary>
        /// The type is ignored and no editor is made, unlike SourceGrid, where this constructor
        /// sets an editor for the given type.
        /// </summary>
        public Cell(object value, Type type) { Value = value; }
        private object _value;
        public virtual object Value { get { return _value; } set { _value = value; if (Grid != null) Grid.Invalidate(); } }
        public int ColumnSpan { get; set; } = 1;
        public int RowSpan { get; set; } = 1;
        /// <summary>
        /// View and Editor are only stored: cells are drawn as plain text and never edited in
        /// place, while SourceGrid draws each cell through its view and edits it through its
        /// editor.
        /// </summary>
        public Views.IView View { get; set; }
        public Editors.EditorBase Editor { get; set; }
        public IList<Controllers.ControllerBase> Controllers { get { return _controllers; } }
        public Grid Grid { get; private set; }
        public int Row { get; private set; }
        public int ColumnIndex { get; private set; }
        public ColumnInfo Column { get { return Grid.Columns[ColumnIndex]; } }
        public void AddController(Controllers.ControllerBase controller) { _controllers.Add(controller); }
        public void Bind(Grid grid, int row, int col) { Grid = grid; Row = row; ColumnIndex = col; }
        public string DisplayText { get { return Value == null ? "" : Value.ToString(); } }
        public override string ToString() { return DisplayText; }
    }

    public class ColumnHeader : Cell
    {
        public ColumnHeader() { }
        public ColumnHeader(object value) : base(value) { }
        /// <summary>
        /// SortComparer and AutomaticSortEnabled are only stored; a click on a header does not sort
        /// here, unlike SourceGrid, where it sorts the rows by that column.
        /// </summary>
        public IComparer SortComparer { get; set; }
        public bool AutomaticSortEnabled { get; set; } = true;
    }
}

namespace SourceGrid.Cells.Views
{
    public interface IView { }
    public class Cell : IView
    {
        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }
    public class ColumnHeader : Cell { }
}

namespace SourceGrid.Cells.Editors
{
    public abstract class EditorBase
    {
        protected EditorBase(Type valueType) { ValueType = valueType; }
        public Type ValueType { get; }
        public bool EnableEdit { get; set; } = true;
    }
    public class TextBox : EditorBase { public TextBox(Type t) : base(t) { } }
}

namespace SourceGrid.Cells.Controllers
{
    public class ControllerBase
    {
        public virtual void OnDoubleClick(CellContext sender, EventArgs e) { }
        public virtual void OnClick(CellContext sender, EventArgs e) { }
    }
}

namespace SourceGrid.Exporter
{
    [Flags]
    public enum ExportHTMLMode { None = 0, GridBorder = 1, ImageFiles = 2, CellStyle = 4, SaveCssClass = 8, SaveRowGroup = 16, SaveDefaultCssClass = 32, SaveCellStyleCssClass = 64, All = 127 }

    internal static class Cells
    {
        /// <summary>The visible cells' text, row by row, of each grid in turn.</summary>
        internal static IEnumerable<string[]> VisibleRows(GridVirtual grid)
        {
            var r = grid.CompleteRange;
            for (int row = r.Start.Row; row <= r.End.Row; row++)
            {
                if (!grid.Visible(row, 0) && grid.ColumnsCountInternal > 0 && !grid.Visible(row, Math.Min(1, grid.ColumnsCountInternal - 1))) continue;
                var line = new List<string>();
                for (int col = r.Start.Column; col <= r.End.Column; col++)
                {
                    if (!grid.Visible(row, col)) continue;
                    var v = grid.ValueAt(row, col);
                    line.Add(v == null ? "" : v.ToString());
                }
                yield return line.ToArray();
            }
        }
    }

    public class CSV
    {
        public string FieldSeparator { get; set; } = ",";
        public void Export(TextWriter writer, GridVirtual[] grids)
        {
            foreach (var grid in grids)
                foreach (var row in Cells.VisibleRows(grid))
                {
                    var fields = new List<string>();
                    foreach (var f in row)
                        fields.Add(f.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + f.Replace("\"", "\"\"") + "\"" : f);
                    writer.WriteLine(string.Join(FieldSeparator, fields));
                }
        }
    }

    public class HTML
    {
        private readonly ExportHTMLMode _mode;
        private readonly Stream _stream;
        /// <summary>
        /// imagesPath and imagesRelativePath are ignored, and of the mode only GridBorder has an
        /// effect, so no image files, cell styles or CSS classes are written, unlike SourceGrid's
        /// HTML exporter.
        /// </summary>
        public HTML(ExportHTMLMode mode, string imagesPath, string imagesRelativePath, Stream stream)
        { _mode = mode; _stream = stream; }
        public void Export(GridVirtual[] grids)
        {
            var sb = new StringBuilder("<html><body>");
            foreach (var grid in grids)
            {
                sb.Append((_mode & ExportHTMLMode.GridBorder) != 0 ? "<table border=\"1\">" : "<table>");
                foreach (var row in Cells.VisibleRows(grid))
                {
                    sb.Append("<tr>");
                    foreach (var f in row) sb.Append("<td>").Append(System.Net.WebUtility.HtmlEncode(f)).Append("</td>");
                    sb.Append("</tr>");
                }
                sb.Append("</table>");
            }
            sb.Append("</body></html>");
            var bytes = Encoding.UTF8.GetBytes(sb.ToString());
            _stream.Write(bytes, 0, bytes.Length);
        }
    }

    public class Image
    {
        /// <summary>Draws the visible cells' text as a plain table into one bitmap, grid below grid.</summary>
        public Bitmap Export(GridVirtual[] grids, Range[] ranges)
        {
            var rows = new List<string[]>();
            foreach (var g in grids) rows.AddRange(Cells.VisibleRows(g));
            int cols = 1;
            foreach (var r in rows) cols = Math.Max(cols, r.Length);
            var bmp = new Bitmap(cols * 80 + 1, rows.Count * 20 + 1);
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 8))
            {
                g.Clear(Color.White);
                for (int i = 0; i < rows.Count; i++)
                    for (int j = 0; j < rows[i].Length; j++)
                    {
                        g.DrawRectangle(Pens.Gray, j * 80, i * 20, 80, 20);
                        g.DrawString(rows[i][j], font, Brushes.Black, j * 80 + 2, i * 20 + 3);
                    }
            }
            return bmp;
        }
    }
}

namespace DevAge.Drawing
{
    public enum ContentAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public struct RectangleBorder
    {
        public RectangleBorder(int width) { Width = width; }
        public int Width;
        public void SetWidth(int width) { Width = width; }
    }
}

namespace DevAge.Windows.Forms
{
    public static class ErrorDialog
    {
        public static void Show(IWin32Window owner, Exception ex, string caption)
        {
            // Only the exception's message is shown, in a plain message box, while DevAge's
            // ErrorDialog also offers the exception's details.
            MessageBox.Show(owner, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
