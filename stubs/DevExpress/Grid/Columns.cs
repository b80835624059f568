// Stand-in for the DevExpress.XtraGrid column types the plug-in calls (GridColumn, its collection, options
// and sort info, ColumnFilterMode, AutoFilterCondition): own code written from the callers.
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum ColumnFilterMode { Value, DisplayText }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum AutoFilterCondition { Default, Contains }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public DefaultBoolean Printable { get; set; } = DefaultBoolean.Default;
    }

    public class OptionsColumnFilter
    {
        public AutoFilterCondition AutoFilterCondition { get; set; }
    }

    /// <summary>A grid column: shows the FieldName property of each row.</summary>
    public class GridColumn
    {
        bool visible;
        int visibleIndex = -1, width = 75;
        string caption = "";

        public GridView View { get; internal set; }
        public string Name { get; set; } = "";
        public string FieldName { get; set; } = "";
        public object Tag { get; set; }
        public int MinWidth { get; set; } = 20;
        public RepositoryItem ColumnEdit { get; set; }
        public ColumnFilterMode FilterMode { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public string Caption { get => caption; set { caption = value ?? ""; View?.OnColumnsChanged(); } }
        public int Width { get => width; set { width = value < MinWidth ? MinWidth : value; View?.OnColumnWidthChanged(this); } }

        /// <summary>Setting it true puts the column back where it was shown last.</summary>
        public bool Visible
        {
            get => View != null && !View.Initializing ? View.VisibleColumns.Contains(this) : visible;
            set { visible = value; View?.SetColumnVisible(this, value); }
        }

        /// <summary>The column's place among the shown columns, -1 when hidden; setting it moves (and shows) the column.</summary>
        public int VisibleIndex
        {
            get => View != null && !View.Initializing ? View.VisibleColumns.IndexOf(this) : (visible ? visibleIndex : -1);
            set
            {
                visible = value >= 0;
                if (value >= 0) visibleIndex = value;
                View?.SetColumnVisibleIndex(this, value);
            }
        }

        internal bool RawVisible => visible;
        internal int RawVisibleIndex { get => visibleIndex; set => visibleIndex = value; }

        /// <summary>The Caption, else the row property's DisplayName, else the field name split into words.</summary>
        public string GetCaption() => caption != "" ? caption : View?.GetFieldCaption(FieldName) ?? Regex.Replace(FieldName, "(?<=[a-z0-9])(?=[A-Z])", " ");
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }

        /// <summary>The column that shows the given field, or null.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }

        /// <summary>
        /// Only insert and remove are hooked here, so Clear and index assignment leave a column's
        /// View set and do not tell the view, unlike DevExpress, where clearing Columns removes
        /// them from the view.
        /// </summary>
        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = view;
            view.OnColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
            view.OnColumnsChanged();
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        internal System.Action Changed;
        public void AddRange(GridColumnSortInfo[] infos) { foreach (var i in infos) Items.Add(i); Changed?.Invoke(); }
        /// <summary>
        /// Removing or replacing a sort entry raises no Changed here, unlike DevExpress, where any
        /// change to SortInfo re-sorts the rows.
        /// </summary>
        protected override void InsertItem(int index, GridColumnSortInfo item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }
}
