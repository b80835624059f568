// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (continued): how the view shows its rows in the
// WinForms DataGridView and turns the user's clicks, keys, typing and scrolling into the view's events.
// Own code written from the callers.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        bool settingCurrent, userFocus;

        /// <summary>1 while the auto-filter row is shown: it is the DataGridView's first row.</summary>
        int FilterRows => OptionsView.ShowAutoFilterRow ? 1 : 0;
        int DgvRow(int rowHandle) => rowHandle + FilterRows;
        bool HasSelector => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;

        /// <summary>True when the DataGridView row may be on screen (Mono's DataGridView finds a row's rectangle slowly).</summary>
        bool RowShown(int dgvRow)
        {
            int first = dgv?.FirstDisplayedScrollingRowIndex ?? -1;
            return first >= 0 && dgvRow < dgv.RowCount && dgvRow >= first && dgvRow <= first + dgv.ClientSize.Height / Math.Max(1, dgv.RowTemplate.Height) + 1;
        }

        int DgvColumn(GridColumn column)
        {
            if (dgv == null || column == null) return -1;
            foreach (DataGridViewColumn c in dgv.Columns) if (c.Tag == column) return c.Index;
            return -1;
        }

        void Attach(DataGridView grid)
        {
            dgv = grid;
            dgv.CellValueNeeded += OnCellValueNeeded;
            dgv.CellValuePushed += OnCellValuePushed;
            dgv.CellBeginEdit += OnCellBeginEdit;
            dgv.CellValidating += OnCellValidating;
            dgv.CellClick += OnCellClick;
            dgv.MouseDown += (s, e) => userFocus = true;
            dgv.CellMouseDown += (s, e) => { if (e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0) dgv.CurrentCell = dgv[e.ColumnIndex, e.RowIndex]; };
            dgv.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
            dgv.CurrentCellChanged += OnCurrentCellChanged;
            dgv.CellPainting += OnCellPainting;
            dgv.ColumnWidthChanged += (s, e) =>
            {
                if (syncing || !(e.Column.Tag is GridColumn column)) return;
                syncing = true;
                try { column.Width = e.Column.Width; } finally { syncing = false; }
            };
            dgv.Scroll += (s, e) => CheckTopRow();
            dgv.Paint += (s, e) => { if (TopRowIndex != topRow) dgv.BeginInvoke((Action)CheckTopRow); };
            dgv.Click += (s, e) => Click?.Invoke(this, e);
            dgv.KeyDown += (s, e) => { userFocus = true; KeyDown?.Invoke(this, e); };
            SyncColumns();
        }

        /// <summary>Lays out the DataGridView's columns: the check-box selector, then the shown columns in order.</summary>
        void SyncColumns()
        {
            if (dgv == null || Initializing || lockCount > 0) return;
            CloseEditor();
            syncing = true;
            try
            {
                dgv.RowCount = 0;
                dgv.Columns.Clear();
                dgv.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                if (Appearance.HeaderPanel.Options.UseTextOptions && Appearance.HeaderPanel.TextOptions.HAlignment == HorzAlignment.Center)
                    dgv.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                if (HasSelector)
                    dgv.Columns.Add(new DataGridViewCheckBoxColumn { Width = OptionsSelection.CheckBoxSelectorColumnWidth, AutoSizeMode = DataGridViewAutoSizeColumnMode.None, HeaderText = "", SortMode = DataGridViewColumnSortMode.NotSortable, Frozen = true });
                foreach (var column in VisibleColumns)
                {
                    var c = new DataGridViewTextBoxColumn { HeaderText = column.GetCaption(), Tag = column, SortMode = DataGridViewColumnSortMode.Programmatic, MinimumWidth = Math.Max(2, column.MinWidth), Width = column.Width };
                    if (column.ColumnEdit is RepositoryItemTextEdit text && text.MaxLength > 0) c.MaxInputLength = text.MaxLength;
                    var align = column.AppearanceCell.Options.UseTextOptions ? column.AppearanceCell.TextOptions.HAlignment : HorzAlignment.Default;
                    c.DefaultCellStyle.Alignment = align == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : align == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
                    var sort = SortInfo.FirstOrDefault(s => s.Column == column);
                    if (sort != null) c.HeaderCell.SortGlyphDirection = sort.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.Ascending;
                    dgv.Columns.Add(c);
                }
            }
            finally { syncing = false; }
            SyncRows();
        }

        /// <summary>Gives the DataGridView one row per view row (after the auto-filter row) and repaints it.</summary>
        void SyncRows()
        {
            if (dgv == null || Initializing || lockCount > 0) return;
            syncing = true;
            try
            {
                int count = dgv.ColumnCount == 0 ? 0 : rows.Count + FilterRows;
                if (dgv.RowCount != count) { CloseEditor(); dgv.RowCount = count; }
                if (FilterRows > 0 && count > 0)
                {
                    dgv.Rows[0].Frozen = true;
                    dgv.Rows[0].DefaultCellStyle.BackColor = Color.FromArgb(250, 250, 230);
                }
                dgv.Invalidate();
            }
            finally { syncing = false; }
            SyncCurrentCell();
        }

        void SyncCurrentCell()
        {
            if (dgv == null) return;
            int r = focusedHandle == GridControl.AutoFilterRowHandle ? (FilterRows > 0 ? 0 : -1) : IsValidRowHandle(focusedHandle) ? DgvRow(focusedHandle) : -1;
            int c = DgvColumn(FocusedColumn);
            if (r < 0 || c < 0 || r >= dgv.RowCount || (dgv.CurrentCell?.RowIndex == r && dgv.CurrentCell?.ColumnIndex == c)) return;
            settingCurrent = true;
            try { dgv.CurrentCell = dgv[c, r]; }
            catch (InvalidOperationException) { }
            finally { settingCurrent = false; }
        }

        void OnCurrentCellChanged(object sender, EventArgs e)
        {
            var cell = dgv.CurrentCell;
            if (settingCurrent || syncing || cell == null) return;
            // The DataGridView puts its current cell on its first row by itself; only the user moves it to the filter row.
            if (cell.RowIndex < FilterRows && !userFocus && Control.MouseButtons == MouseButtons.None)
            {
                if (dgv.IsHandleCreated) dgv.BeginInvoke((Action)SyncCurrentCell);
                return;
            }
            userFocus = false;
            CloseEditor();
            focusedHandle = cell.RowIndex < FilterRows ? GridControl.AutoFilterRowHandle : cell.RowIndex - FilterRows;
            if (dgv.Columns[cell.ColumnIndex].Tag is GridColumn column) focusedColumn = column;
        }

        void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            var column = dgv.Columns[e.ColumnIndex].Tag as GridColumn;
            if (e.RowIndex < FilterRows) { e.Value = column == null ? null : filters.FirstOrDefault(f => f.Field == column.FieldName)?.Text; return; }
            var row = GetRow(e.RowIndex - FilterRows);
            if (row != null) e.Value = column == null ? (object)selected.Contains(row) : GetDisplayText(row, column);
        }

        void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (!(dgv.Columns[e.ColumnIndex].Tag is GridColumn column)) return;
            if (e.RowIndex < FilterRows)
            {
                var text = e.Value?.ToString();
                if (dgv.IsHandleCreated) dgv.BeginInvoke((Action)(() => SetAutoFilterValue(column, text))); else SetAutoFilterValue(column, text);
                return;
            }
            var value = hasValidatedValue ? validatedValue : e.Value;
            hasValidatedValue = false;
            SetRowCellValue(e.RowIndex - FilterRows, column.FieldName, value);
        }

        void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var column = dgv.Columns[e.ColumnIndex].Tag as GridColumn;
            if (syncing || e.RowIndex < FilterRows) { e.Cancel = column == null; return; }
            e.Cancel = true;
            if (column == null || !column.OptionsColumn.AllowEdit) return;
            if (column.ColumnEdit is RepositoryItemButtonEdit) { ShowEditor(); return; }
            var cancel = new System.ComponentModel.CancelEventArgs();
            ShowingEditor?.Invoke(this, cancel);
            e.Cancel = cancel.Cancel;
        }

        void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (!dgv.IsCurrentCellInEditMode || e.RowIndex < FilterRows || !(dgv.Columns[e.ColumnIndex].Tag is GridColumn)) return;
            var args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
            ValidatingEditor?.Invoke(this, args);
            dgv.Rows[e.RowIndex].ErrorText = args.Valid ? "" : args.ErrorText;
            e.Cancel = !args.Valid;
            validatedValue = args.Value;
            hasValidatedValue = args.Valid;
        }

        void OnCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < FilterRows || e.ColumnIndex < 0) return;
            int handle = e.RowIndex - FilterRows;
            var column = dgv.Columns[e.ColumnIndex].Tag as GridColumn;
            if (column == null) { if (IsRowSelected(handle)) UnselectRow(handle); else SelectRow(handle); }
            else if (column.ColumnEdit is RepositoryItemButtonEdit) ShowEditor();
        }

        void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            if (!(dgv.Columns[e.ColumnIndex].Tag is GridColumn column))
            {
                if (rows.Count > 0 && SelectedRowsCount == rows.Count) ClearSelection(); else SelectAll();
                return;
            }
            // A left header click always sorts by that column alone and toggles between ascending
            // and descending, and modifier keys are ignored. In DevExpress, Shift+click adds the
            // column to the existing sort and Ctrl+click clears its sort.
            var old = SortInfo.Count == 1 && SortInfo[0].Column == column ? SortInfo[0].SortOrder : ColumnSortOrder.None;
            SortInfo.Clear();
            SortInfo.Add(new GridColumnSortInfo(column, old == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending));
        }

        void CheckTopRow()
        {
            if (TopRowIndex == topRow) return;
            topRow = TopRowIndex;
            CloseEditor();
            TopRowChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Paints a data cell with the appearance the CustomDrawCell handlers leave, then their drawing.</summary>
        void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < FilterRows || e.ColumnIndex < 0 || !(dgv.Columns[e.ColumnIndex].Tag is GridColumn column)) return;
            int handle = e.RowIndex - FilterRows;
            var row = GetRow(handle);
            if (row == null) return;
            var appearance = new AppearanceObject
            {
                ForeColor = e.CellStyle.ForeColor, Font = e.CellStyle.Font,
                BackColor = selected.Contains(row) ? Color.FromArgb(222, 234, 250) : e.CellStyle.BackColor,
            };
            var args = new RowCellCustomDrawEventArgs(handle, column, e.CellBounds, GetDisplayText(row, column), appearance);
            CustomDrawCell?.Invoke(this, args);
            bool current = dgv.CurrentCell != null && dgv.CurrentCell.RowIndex == e.RowIndex && dgv.CurrentCell.ColumnIndex == e.ColumnIndex;
            using (var brush = new SolidBrush(current ? SystemColors.Highlight : appearance.BackColor)) e.Graphics.FillRectangle(brush, e.CellBounds);
            e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
            var align = e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleRight ? TextFormatFlags.Right : e.CellStyle.Alignment == DataGridViewContentAlignment.MiddleCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left;
            TextRenderer.DrawText(e.Graphics, args.DisplayText, appearance.Font ?? dgv.Font, Rectangle.Inflate(e.CellBounds, -2, 0),
                current ? SystemColors.HighlightText : appearance.ForeColor, align | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            foreach (var draw in args.Cache.Actions) draw(e.Graphics);
            e.Handled = true;
        }
    }
}
