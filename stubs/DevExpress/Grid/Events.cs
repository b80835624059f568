// Stand-in for the DevExpress.XtraGrid event arguments and view info the plug-in calls (custom draw, cell
// value changed, print initialize, GridViewInfo cell bounds): own code written from the callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraPrinting;

namespace DevExpress.Utils.Drawing
{
    /// <summary>Drawing done by a custom-draw handler; the grid plays it over the cell once the cell is painted.</summary>
    public class GraphicsCache
    {
        internal readonly List<Action<Graphics>> Actions = new List<Action<Graphics>>();

        public void DrawRectangle(Pen pen, Rectangle rect)
        {
            var copy = (Pen)pen.Clone();
            Actions.Add(g => { using (copy) g.DrawRectangle(copy, rect.X, rect.Y, rect.Width - 1, rect.Height - 1); });
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, Rectangle bounds, string displayText, AppearanceObject appearance)
        {
            RowHandle = rowHandle; Column = column; Bounds = bounds; DisplayText = displayText; Appearance = appearance;
        }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public Rectangle Bounds { get; }
        public string DisplayText { get; set; }
        public AppearanceObject Appearance { get; }
        public GraphicsCache Cache { get; } = new GraphicsCache();
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class PrintInitializeEventArgs : EventArgs
    {
        public PrintInitializeEventArgs(PrintingSystemBase printingSystem) { PrintingSystem = printingSystem; }
        public PrintingSystemBase PrintingSystem { get; }
    }

    public delegate void PrintInitializeEventHandler(object sender, PrintInitializeEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridCellInfo
    {
        internal GridCellInfo(Rectangle bounds) { Bounds = bounds; }
        /// <summary>The cell's rectangle in the grid control's coordinates.</summary>
        public Rectangle Bounds { get; }
    }

    public class GridViewInfo
    {
        readonly GridView view;
        internal GridViewInfo(GridView view) { this.view = view; }

        /// <summary>The shown cell of the row and column, or null when it is not on screen.</summary>
        public GridCellInfo GetGridCellInfo(int rowHandle, GridColumn column)
        {
            var bounds = view.GetCellBounds(rowHandle, column);
            return bounds.IsEmpty ? null : new GridCellInfo(bounds);
        }
    }
}
