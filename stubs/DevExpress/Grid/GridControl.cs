// Stand-in for DevExpress.XtraGrid.GridControl and the base view, built over a WinForms DataGridView that
// the main view fills: own code written from the callers.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; } = "";
        public abstract GridControl GridControl { get; set; }
        internal abstract void OnDataSourceChanged(bool newSource);
        public abstract void BeginInit();
        public abstract void EndInit();
    }
}

namespace DevExpress.XtraGrid
{
    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
    }

    public class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int AutoFilterRowHandle = -999997;

        object dataSource;
        BaseView mainView;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill, VirtualMode = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.CellSelect,
                MultiSelect = false, AutoGenerateColumns = false, EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2,
                ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable,
            };
            Controls.Add(Grid);
        }

        /// <summary>The WinForms grid the main view shows its rows in.</summary>
        public DataGridView Grid { get; }

        public ViewCollection ViewCollection { get; } = new ViewCollection();

        public event EventHandler DataSourceChanged;

        /// <summary>A list of row objects (an IList or IListSource); anything else gives no rows.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (ReferenceEquals(dataSource, value)) return;
                dataSource = value;
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
                mainView?.OnDataSourceChanged(true);
            }
        }

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; if (value != null && value.GridControl != this) value.GridControl = this; }
        }

        /// <summary>Reads the rows of the data source again.</summary>
        public void RefreshDataSource() => mainView?.OnDataSourceChanged(false);

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            Grid.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
