// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView, shown in its GridControl's WinForms DataGridView: own
// code written from the callers. Rows are the data source's objects after the filter and the sort; a row
// handle is a row's place in that order. Cells read and write the row object's FieldName property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : BaseView
    {
        class RefComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) => ReferenceEquals(x, y);
            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }

        /// <summary>An auto-filter condition: Op is "StartsWith" or "Contains".</summary>
        class FilterItem { public string Field, Op, Text; }

        GridControl gridControl;
        DataGridView dgv;
        IList source = new object[0];
        Type rowType;
        List<object> rows = new List<object>();
        readonly HashSet<object> selected = new HashSet<object>(new RefComparer());
        Dictionary<object, int> handles = new Dictionary<object, int>(new RefComparer());
        readonly List<FilterItem> filters = new List<FilterItem>();
        readonly Dictionary<Type, PropertyDescriptorCollection> properties = new Dictionary<Type, PropertyDescriptorCollection>();
        int focusedHandle = GridControl.InvalidRowHandle, lockCount, topRow;
        GridColumn focusedColumn;
        bool syncing;
        ButtonEdit activeEditor;
        object validatedValue;
        bool hasValidatedValue;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo.Changed = () => RefreshRows(true);
        }

        internal bool Initializing { get; private set; }
        internal List<GridColumn> VisibleColumns { get; } = new List<GridColumn>();

        public GridColumnCollection Columns { get; }
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public ScrollVisibility HorzScrollVisibility { get; set; }

        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CancelEventHandler ShowingEditor;
        public event CellValueChangedEventHandler CellValueChanged;
        public event PrintInitializeEventHandler PrintInitialize;
        public event EventHandler Click;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event KeyEventHandler KeyDown;
        public event EventHandler TopRowChanged;
        public event EventHandler DataSourceChanged;

        public override GridControl GridControl
        {
            get => gridControl;
            set
            {
                if (gridControl == value) return;
                gridControl = value;
                if (value == null) return;
                if (value.MainView != this) value.MainView = this;
                Attach(value.Grid);
                OnDataSourceChanged(false);
            }
        }

        public override void BeginInit() => Initializing = true;

        public override void EndInit()
        {
            Initializing = false;
            VisibleColumns.Clear();
            VisibleColumns.AddRange(Columns.Where(c => c.RawVisible).Select((c, i) => (c, i)).OrderBy(p => p.c.RawVisibleIndex).ThenBy(p => p.i).Select(p => p.c));
            RefreshRows(true);
        }

        #region Rows

        public int RowCount => rows.Count;
        /// <summary>
        /// DataRowCount is the same as RowCount here because this stub has no row grouping; in
        /// DevExpress, RowCount also counts group rows.
        /// </summary>
        public int DataRowCount => rows.Count;
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < rows.Count;
        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? rows[rowHandle] : null;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            var row = GetRow(rowHandle);
            return row == null ? null : Property(row, fieldName)?.GetValue(row);
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) => column == null ? null : GetRowCellValue(rowHandle, column.FieldName);
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);

        /// <summary>Writes the value into the row object's property and raises CellValueChanged.</summary>
        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            var row = GetRow(rowHandle);
            var property = row == null ? null : Property(row, fieldName);
            if (property == null || property.IsReadOnly) return;
            property.SetValue(row, ConvertTo(value, property.PropertyType));
            var column = Columns[fieldName] ?? new GridColumn { FieldName = fieldName };
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            if (filters.Any(f => f.Field == fieldName) || SortInfo.Any(s => s.Column?.FieldName == fieldName)) RefreshRows();
            else RefreshRow(rowHandle);
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value) => SetRowCellValue(rowHandle, column.FieldName, value);
        public void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(FocusedRowHandle, fieldName, value);

        public void RefreshRow(int rowHandle)
        {
            if (IsValidRowHandle(rowHandle) && RowShown(DgvRow(rowHandle))) dgv.InvalidateRow(DgvRow(rowHandle));
        }

        public void RefreshRowCell(int rowHandle, GridColumn column)
        {
            int c = DgvColumn(column);
            if (c >= 0 && IsValidRowHandle(rowHandle) && RowShown(DgvRow(rowHandle))) dgv.InvalidateCell(c, DgvRow(rowHandle));
        }

        public void BeginDataUpdate() => lockCount++;

        public void EndDataUpdate()
        {
            if (lockCount > 0) lockCount--;
            if (lockCount == 0) RefreshRows(true);
        }

        internal override void OnDataSourceChanged(bool newSource)
        {
            var data = gridControl?.DataSource;
            if (data is IListSource listSource) data = listSource.GetList();
            source = data as IList ?? new object[0];
            rowType = data is Type t ? t : source.GetType().IsGenericType ? source.GetType().GetGenericArguments()[0] : null;
            if (newSource) selected.Clear();
            RefreshRows(true);
            if (newSource) DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Filters and sorts the data source's rows again, keeping the focused row.</summary>
        void RefreshRows(bool layout = false)
        {
            if (Initializing || lockCount > 0) return;
            var focused = GetRow(focusedHandle);
            IEnumerable<object> all = source.Cast<object>().Where(r => r != null && filters.All(f => Matches(r, f)));
            IOrderedEnumerable<object> sorted = null;
            foreach (var s in SortInfo.Where(s => s.Column != null && s.SortOrder != ColumnSortOrder.None))
            {
                Func<object, object> key = r => Property(r, s.Column.FieldName)?.GetValue(r);
                bool desc = s.SortOrder == ColumnSortOrder.Descending;
                sorted = sorted == null ? (desc ? all.OrderByDescending(key, CellComparer) : all.OrderBy(key, CellComparer))
                    : (desc ? sorted.ThenByDescending(key, CellComparer) : sorted.ThenBy(key, CellComparer));
            }
            rows = (sorted ?? all).ToList();
            handles = new Dictionary<object, int>(new RefComparer());
            for (int i = 0; i < rows.Count; i++) handles[rows[i]] = i;
            if (focusedHandle != GridControl.AutoFilterRowHandle)
                focusedHandle = focused != null && handles.TryGetValue(focused, out var h) ? h : rows.Count > 0 ? 0 : GridControl.InvalidRowHandle;
            if (layout) SyncColumns();
            SyncRows();
            // Only shown rows stay selected.
            if (selected.RemoveWhere(o => !handles.ContainsKey(o)) > 0) OnSelectionChanged(GridControl.InvalidRowHandle);
        }

        static readonly IComparer<object> CellComparer = Comparer<object>.Create((a, b) =>
            a == null ? (b == null ? 0 : -1) : b == null ? 1 : a is string sa && b is string sb ? string.Compare(sa, sb, StringComparison.CurrentCulture)
            : a is IComparable ca && a.GetType() == b.GetType() ? ca.CompareTo(b) : string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture));

        PropertyDescriptor Property(object row, string fieldName)
        {
            var type = row.GetType();
            if (!properties.TryGetValue(type, out var props)) properties[type] = props = TypeDescriptor.GetProperties(type);
            return props.Find(fieldName, false);
        }

        static object ConvertTo(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull || (value is string s && s == "" && target != typeof(string)))
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (target.IsInstanceOfType(value)) return value;
            if (target.IsEnum) return value is string e ? Enum.Parse(target, e) : Enum.ToObject(target, value);
            return Convert.ChangeType(value, target, CultureInfo.CurrentCulture);
        }

        internal string GetFieldCaption(string fieldName)
        {
            var type = rowType ?? (source.Count > 0 ? source[0]?.GetType() : null);
            var name = type == null ? null : TypeDescriptor.GetProperties(type).Find(fieldName, false)?.DisplayName;
            return name == fieldName ? null : name;
        }

        /// <summary>The text a cell shows: the value through the column's DisplayFormat.</summary>
        internal string GetDisplayText(object row, GridColumn column)
        {
            var value = Property(row, column.FieldName)?.GetValue(row);
            if (value is DateTime d && column.DisplayFormat.FormatType == FormatType.None) return d.ToString("d");
            return column.DisplayFormat.GetDisplayText(value);
        }

        #endregion

        #region Focus and selection

        public int FocusedRowHandle
        {
            get => focusedHandle;
            set
            {
                if (!IsValidRowHandle(value) && value != GridControl.AutoFilterRowHandle) return;
                CloseEditor();
                focusedHandle = value;
                SyncCurrentCell();
            }
        }

        public GridColumn FocusedColumn
        {
            get => focusedColumn != null && VisibleColumns.Contains(focusedColumn) ? focusedColumn : VisibleColumns.FirstOrDefault();
            set { CloseEditor(); focusedColumn = value; SyncCurrentCell(); }
        }

        public object FocusedValue => GetRowCellValue(FocusedRowHandle, FocusedColumn);

        public int SelectedRowsCount => selected.Count;

        public int[] GetSelectedRows() => selected.Select(o => handles[o]).OrderBy(h => h).ToArray();

        public bool IsRowSelected(int rowHandle) => IsValidRowHandle(rowHandle) && selected.Contains(rows[rowHandle]);

        public void SelectRow(int rowHandle)
        {
            if (IsValidRowHandle(rowHandle) && selected.Add(rows[rowHandle])) OnSelectionChanged(rowHandle);
        }

        public void UnselectRow(int rowHandle)
        {
            if (IsValidRowHandle(rowHandle) && selected.Remove(rows[rowHandle])) OnSelectionChanged(rowHandle);
        }

        public void SelectAll()
        {
            int before = selected.Count;
            selected.UnionWith(rows);
            if (selected.Count != before) OnSelectionChanged(GridControl.InvalidRowHandle);
        }

        public void ClearSelection()
        {
            if (selected.Count == 0) return;
            selected.Clear();
            OnSelectionChanged(GridControl.InvalidRowHandle);
        }

        void OnSelectionChanged(int controllerRow)
        {
            if (controllerRow >= 0) RefreshRow(controllerRow); else dgv?.Invalidate();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(controllerRow));
        }

        #endregion

        #region Filter

        /// <summary>
        /// The auto-filter row's conditions, e.g. "StartsWith([Description], 'EFT') And Contains([CurrencyRate], '1,2')";
        /// a condition compares a cell's display text, ignoring case.
        /// </summary>
        public string ActiveFilterString
        {
            get => string.Join(" And ", filters.Select(f => $"{f.Op}([{f.Field}], '{f.Text.Replace("'", "''")}')"));
            set
            {
                filters.Clear();
                // Only StartsWith and Contains conditions are read from the string, and anything
                // else in it, such as a comparison with = or a Like, is dropped without error.
                // DevExpress parses its whole criteria language.
                foreach (Match m in Regex.Matches(value ?? "", @"(StartsWith|Contains)\(\[([^\]]+)\],\s*'((?:[^']|'')*)'\)"))
                    filters.Add(new FilterItem { Op = m.Groups[1].Value, Field = m.Groups[2].Value, Text = m.Groups[3].Value.Replace("''", "'") });
                RefreshRows();
            }
        }

        public void ClearColumnsFilter()
        {
            filters.Clear();
            RefreshRows();
        }

        /// <summary>Sets the auto-filter row's text of a column, as a user typing in that cell does.</summary>
        public void SetAutoFilterValue(GridColumn column, string text)
        {
            filters.RemoveAll(f => f.Field == column.FieldName);
            if (!string.IsNullOrEmpty(text))
                filters.Add(new FilterItem { Field = column.FieldName, Text = text, Op = column.OptionsFilter.AutoFilterCondition == AutoFilterCondition.Contains ? "Contains" : "StartsWith" });
            RefreshRows();
        }

        bool Matches(object row, FilterItem filter)
        {
            var column = Columns[filter.Field] ?? new GridColumn { FieldName = filter.Field };
            var text = GetDisplayText(row, column);
            var compare = CultureInfo.CurrentCulture.CompareInfo;
            return filter.Op == "Contains" ? compare.IndexOf(text, filter.Text, CompareOptions.IgnoreCase) >= 0 : compare.IsPrefix(text, filter.Text, CompareOptions.IgnoreCase);
        }

        #endregion

        #region Columns

        internal void OnColumnsChanged()
        {
            if (Initializing) return;
            foreach (var c in Columns.Where(c => c.RawVisible && !VisibleColumns.Contains(c))) VisibleColumns.Add(c);
            VisibleColumns.RemoveAll(c => !Columns.Contains(c));
            SyncColumns();
        }

        internal void SetColumnVisible(GridColumn column, bool show)
        {
            if (Initializing || !Columns.Contains(column)) return;
            int old = VisibleColumns.IndexOf(column);
            if (show == old >= 0) return;
            if (show) VisibleColumns.Insert(column.RawVisibleIndex < 0 ? VisibleColumns.Count : Math.Min(column.RawVisibleIndex, VisibleColumns.Count), column);
            else { column.RawVisibleIndex = old; VisibleColumns.RemoveAt(old); }
            SyncColumns();
        }

        internal void SetColumnVisibleIndex(GridColumn column, int index)
        {
            if (Initializing || !Columns.Contains(column)) return;
            int old = VisibleColumns.IndexOf(column);
            VisibleColumns.Remove(column);
            if (index >= 0) VisibleColumns.Insert(Math.Min(index, VisibleColumns.Count), column);
            else if (old >= 0) column.RawVisibleIndex = old;
            SyncColumns();
        }

        internal void OnColumnWidthChanged(GridColumn column)
        {
            int c = DgvColumn(column);
            if (c >= 0 && !syncing) dgv.Columns[c].Width = column.Width;
        }

        /// <summary>Sets each shown column's width to fit its caption and the texts of its rows.</summary>
        public void BestFitColumns()
        {
            using (var font = new Font(gridControl?.Font ?? Control.DefaultFont, FontStyle.Regular))
                foreach (var column in VisibleColumns)
                {
                    int width = TextRenderer.MeasureText(column.GetCaption(), font).Width;
                    foreach (var row in rows.Take(1000)) width = Math.Max(width, TextRenderer.MeasureText(GetDisplayText(row, column), font).Width);
                    column.Width = Math.Max(column.MinWidth, width + 12);
                }
        }

        #endregion

        #region Editor

        /// <summary>The in-place button editor open in the focused cell, or null.</summary>
        public BaseEdit ActiveEditor => activeEditor;

        /// <summary>True while no cell editor is open.</summary>
        public bool IsDefaultState => activeEditor == null && !(dgv?.IsCurrentCellInEditMode ?? false);

        /// <summary>Opens the editor of the focused cell, as a click on the cell does, unless ShowingEditor cancels it.</summary>
        public void ShowEditor()
        {
            var column = FocusedColumn;
            if (!IsDefaultState || column == null || !IsValidRowHandle(FocusedRowHandle) || !column.OptionsColumn.AllowEdit) return;
            var cancel = new CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            if (cancel.Cancel) return;
            // Only a RepositoryItemButtonEdit column gets its own editor object. Other columns
            // edit in the DataGridView's text box, so ActiveEditor stays null for them. In
            // DevExpress, ActiveEditor is set for any open in-place editor.
            if (column.ColumnEdit is RepositoryItemButtonEdit item)
            {
                activeEditor = new ButtonEdit(item) { EditValue = GetRowCellValue(FocusedRowHandle, column) };
                activeEditor.IsModified = false;
                var bounds = GetCellBounds(FocusedRowHandle, column);
                if (dgv != null && !bounds.IsEmpty)
                {
                    activeEditor.Bounds = bounds;
                    dgv.Controls.Add(activeEditor);
                    activeEditor.Focus();
                }
            }
            else if (dgv != null && DgvColumn(column) >= 0)
            {
                SyncCurrentCell();
                syncing = true;
                try { dgv.BeginEdit(true); } finally { syncing = false; }
            }
        }

        /// <summary>Closes the open editor; a value the user typed is validated and posted to the row.</summary>
        public void CloseEditor()
        {
            if (dgv != null && dgv.IsCurrentCellInEditMode) dgv.EndEdit();
            var editor = activeEditor;
            if (editor == null) return;
            activeEditor = null;
            if (editor.IsModified)
            {
                var args = new BaseContainerValidateEditorEventArgs(editor.EditValue);
                ValidatingEditor?.Invoke(this, args);
                if (args.Valid) SetRowCellValue(FocusedRowHandle, FocusedColumn, args.Value);
            }
            editor.Parent?.Controls.Remove(editor);
            editor.Dispose();
            dgv?.Focus();
        }

        #endregion

        #region Scrolling and layout

        public int TopRowIndex
        {
            get => dgv == null || dgv.FirstDisplayedScrollingRowIndex < 0 ? 0 : Math.Max(0, dgv.FirstDisplayedScrollingRowIndex - FilterRows);
            set { if (dgv != null && IsValidRowHandle(value)) { dgv.FirstDisplayedScrollingRowIndex = DgvRow(value); CheckTopRow(); } }
        }

        public GridViewInfo GetViewInfo() => new GridViewInfo(this);

        /// <summary>The cell's rectangle in the grid control, empty when it is not on screen.</summary>
        internal Rectangle GetCellBounds(int rowHandle, GridColumn column)
        {
            int c = DgvColumn(column), r = DgvRow(rowHandle), first = dgv?.FirstDisplayedScrollingRowIndex ?? -1;
            if (c < 0 || !IsValidRowHandle(rowHandle) || r >= dgv.RowCount || first < 0 || r < first) return Rectangle.Empty;
            // Rows are as high as the first shown one; a row below the shown area has no bounds.
            var top = dgv.GetCellDisplayRectangle(c, first, false);
            int y = top.Y + (r - first) * top.Height;
            var bar = dgv.Controls.OfType<HScrollBar>().FirstOrDefault(b => b.Visible);
            if (top.Width <= 0 || top.Height <= 0 || y >= (bar?.Top ?? dgv.ClientSize.Height)) return Rectangle.Empty;
            return new Rectangle(top.X + dgv.Left, y + dgv.Top, top.Width, top.Height);
        }

        #endregion
    }
}
