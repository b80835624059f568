// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (continued): the export of the shown columns and rows.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        public void ExportToPdf(string filePath) => throw new NotSupportedException();
        public void ExportToXlsx(string filePath) => throw new NotSupportedException();
    }
}
