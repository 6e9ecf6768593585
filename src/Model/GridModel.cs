using System;
using System.Drawing;
using SourceGrid;
using SourceGrid.Cells.Controllers;

namespace Cost.Model
{
    /// <summary>
    /// Cell view whose rows alternate between two back colours.
    /// </summary>
    public class CellBackColorAlternate : SourceGrid.Cells.Views.Cell
    {
        public CellBackColorAlternate(Color firstColor, Color secondColor)
        {
            FirstBackground = firstColor;
            SecondBackground = secondColor;
            BackColor = firstColor;
        }
        public Color FirstBackground { get; set; }
        public Color SecondBackground { get; set; }
    }

    /// <summary>
    /// Raises grid1clck with the clicked CellContext as sender.
    /// </summary>
    public class Grid1CellClickEvent : ControllerBase
    {
        public event EventHandler grid1clck;
        public override void OnClick(CellContext sender, EventArgs e)
        {
            base.OnClick(sender, e);
            if (grid1clck != null) grid1clck(sender, e);
        }
    }

    /// <summary>
    /// Raises gridxdbclick with the double-clicked CellContext as sender.
    /// </summary>
    public class GridxDbClickEvent : ControllerBase
    {
        public event EventHandler gridxdbclick;
        public override void OnDoubleClick(CellContext sender, EventArgs e)
        {
            base.OnDoubleClick(sender, e);
            if (gridxdbclick != null) gridxdbclick(sender, e);
        }
    }

    /// <summary>
    /// A relation from the item view configuration: the collection property that blocks a delete.
    /// </summary>
    public class FkRelation
    {
        public string Value { get; set; }
        public string Text { get; set; }
        public string UseColoum { get; set; }
    }

    /// <summary>
    /// One column of a grid view: its display name, the record property and the grid column.
    /// </summary>
    public class ViewCol
    {
        public string name { get; set; }
        public string colum { get; set; }
        public string distype { get; set; }
        public ColumnInfo gdcolumn { get; set; }
    }
}
