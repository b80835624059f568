// Stand-in for the DevExpress.XtraGrid view options and their enums the plug-in calls (OptionsSelection,
// OptionsView, OptionsPrint, the header appearance): own code written from the callers.
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Auto, Always }

    public enum ShowFilterPanelMode { Default, Never }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CheckBoxRowSelect }

    public enum GridBestFitMode { Default, Full }

    public class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public int CheckBoxSelectorColumnWidth { get; set; } = 30;
        public DefaultBoolean ShowCheckBoxSelectorInPrintExport { get; set; } = DefaultBoolean.Default;
    }

    public class GridOptionsView
    {
        public bool ColumnAutoWidth { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public GridBestFitMode BestFitMode { get; set; }
    }

    public class GridOptionsPrint
    {
        /// <summary>An RTF text printed above the rows of each page of the PDF export.</summary>
        public string RtfPageHeader { get; set; } = "";
        public bool EnableAppearanceOddRow { get; set; }
        /// <summary>Columns are stretched or shrunk to the page width.</summary>
        public bool AutoWidth { get; set; } = true;
        public bool UsePrintStyles { get; set; } = true;
    }

    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
    }
}
