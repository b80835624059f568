// Stand-in for the DevExpress.Data types the plug-in calls (ColumnSortOrder, the selection-changed event):
// own code written from the callers.
using System;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }

    /// <summary>ControllerRow is the row handle whose selection changed, or a negative value for a change of many rows.</summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(int controllerRow) { ControllerRow = controllerRow; }
        public int ControllerRow { get; }
    }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
