// Stands in for the DevExpress tree list (TreeList, its columns, nodes, options, events and painter): a
// ListView that shows the rows of a data source as a tree by their ID and ParentID, keeps a focused node and
// column, a check box per node bound to a field, and edits a cell's value through its column's field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Painter;

namespace DevExpress.XtraTreeList {
	public enum DefaultNodeCheckBoxStyle { Default, Check }
	/// <summary>
	/// Neither option is read here, so checking a node never checks its children; in DevExpress,
	/// AllowRecursiveNodeChecking carries a check down to the child nodes.
	/// </summary>
	public class TreeListOptionsBehavior { public bool PopulateServiceColumns { get; set; } public bool AllowRecursiveNodeChecking { get; set; } }
	public class TreeListOptionsCustomization {
		public bool AllowBandMoving { get; set; }
		public bool AllowBandResizing { get; set; }
		public bool AllowColumnMoving { get; set; }
		public bool AllowFilter { get; set; }
		public bool AllowQuickHideColumns { get; set; }
		public bool ShowBandsInCustomizationForm { get; set; }
	}
	public class TreeListOptionsFilter { public bool AllowFilterEditor { get; set; } }
	public class TreeListOptionsFind { public bool AlwaysVisible { get; set; } }
	public class TreeListOptionsMenu { public bool EnableColumnMenu { get; set; } public bool EnableFooterMenu { get; set; } public bool ShowAutoFilterRowItem { get; set; } }
	public class TreeListOptionsSelection { public bool EnableAppearanceFocusedCell { get; set; } public bool EnableAppearanceFocusedRow { get; set; } = true; }
	public class TreeListOptionsView {
		public bool ShowHorzLines { get; set; }
		public bool ShowVertLines { get; set; }
		public bool ShowIndentAsRowStyle { get; set; }
		public bool ShowIndicator { get; set; }
		public DefaultNodeCheckBoxStyle CheckBoxStyle { get; set; }
	}
	public class FocusedNodeChangedEventArgs : EventArgs {
		public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) { OldNode = oldNode; Node = node; }
		public TreeListNode OldNode { get; }
		public TreeListNode Node { get; }
	}
	public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);
	public class CustomDrawNodeCellEventArgs : EventArgs {
		public CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, string cellText) { Node = node; Column = column; CellText = cellText; }
		public TreeListNode Node { get; }
		public TreeListColumn Column { get; }
		public string CellText { get; }
		public bool Handled { get; set; }
	}
	public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

	public class TreeList : ListView, ISupportInitialize {
		readonly List<TreeListNode> nodes = new List<TreeListNode>();
		object dataSource;
		TreeListNode focusedNode;
		public TreeList() {
			View = View.Details;
			FullRowSelect = true;
			MultiSelect = false;
			HideSelection = false;
			ItemCheck += (s, e) => { if(!filling && CheckBoxFieldName != null) SetValue(nodes[e.Index], CheckBoxFieldName, e.NewValue == CheckState.Checked); };
			SelectedIndexChanged += (s, e) => { if(SelectedIndices.Count > 0) FocusedNode = nodes[SelectedIndices[0]]; };
		}
		bool filling;
		public new TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
		public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
		public string CheckBoxFieldName { get; set; }
		public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
		public TreeListOptionsCustomization OptionsCustomization { get; } = new TreeListOptionsCustomization();
		public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
		public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
		public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
		public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
		public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
		public event FocusedNodeChangedEventHandler FocusedNodeChanged;
		public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
		public event CancelEventHandler ShowingEditor;
		public IReadOnlyList<TreeListNode> Nodes { get { return nodes; } }
		public object DataSource {
			get { return dataSource; }
			set {
				if(dataSource is BindingSource old) old.ListChanged -= OnListChanged;
				dataSource = value;
				if(dataSource is BindingSource source) source.ListChanged += OnListChanged;
				Fill();
			}
		}
		/// <summary>
		/// Only a Reset refills the rows, so added, removed or changed rows appear only after one;
		/// the DevExpress tree list follows each change of the list.
		/// </summary>
		void OnListChanged(object sender, ListChangedEventArgs e) { if(e.ListChangedType == ListChangedType.Reset) Fill(); }
		IList Rows { get { return dataSource is IListSource source ? source.GetList() : dataSource as IList; } }
		// Rows become nodes in their order; a row's parent is the row whose ID is its ParentID.
		void Fill() {
			filling = true;
			nodes.Clear();
			Items.Clear();
			base.Columns.Clear();
			CheckBoxes = CheckBoxFieldName != null;
			foreach(var column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex)) base.Columns.Add(column.Caption ?? column.FieldName, 120);
			var rows = Rows;
			// Only fields named ID and ParentID are read, and as ints; DevExpress takes these
			// names from KeyFieldName and ParentFieldName, which default to those two.
			if(rows != null && rows.Count > 0 && TypeDescriptor.GetProperties(rows[0])["ID"] != null) {
				for(int i = 0; i < rows.Count; i++) nodes.Add(new TreeListNode(this, (int)GetValue(rows[i], "ID"), (int)GetValue(rows[i], "ParentID"), rows[i]));
				foreach(var node in nodes) Items.Add(CreateItem(node));
			}
			focusedNode = null;
			filling = false;
		}
		ListViewItem CreateItem(TreeListNode node) {
			var texts = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => Convert.ToString(GetValue(node.Row, c.FieldName))).ToArray();
			var item = new ListViewItem(texts.Length > 0 ? texts : new[] { "" }) { IndentCount = node.Level };
			if(CheckBoxFieldName != null) item.Checked = Equals(GetValue(node.Row, CheckBoxFieldName), true);
			return item;
		}
		static object GetValue(object row, string field) { return TypeDescriptor.GetProperties(row)[field]?.GetValue(row); }
		static void SetValue(TreeListNode node, string field, object value) { TypeDescriptor.GetProperties(node.Row)[field].SetValue(node.Row, value); }
		/// <summary>
		/// Empty here, since every node is already a visible indented row; DevExpress expands every
		/// collapsed node.
		/// </summary>
		public void ExpandAll() { }
		public object GetRow(int id) { return nodes.FirstOrDefault(n => n.Id == id)?.Row; }
		public object GetDataRecordByNode(TreeListNode node) { return node?.Row; }
		public TreeListNode FindNode(Predicate<TreeListNode> match) { return nodes.FirstOrDefault(n => match(n)); }
		public TreeListNode FocusedNode {
			get { return focusedNode; }
			set {
				if(focusedNode == value) return;
				var old = focusedNode;
				focusedNode = value;
				if(value != null && !Items[nodes.IndexOf(value)].Selected) Items[nodes.IndexOf(value)].Selected = true;
				FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
			}
		}
		public TreeListColumn FocusedColumn { get; set; }
		// Edits the focused cell as the in-place editor would: refused when ShowingEditor cancels it.
		public bool SetFocusedCellValue(object value) {
			var e = new CancelEventArgs();
			ShowingEditor?.Invoke(this, e);
			if(e.Cancel || FocusedColumn.OptionsColumn.ReadOnly) return false;
			SetValue(focusedNode, FocusedColumn.FieldName, value);
			Items[nodes.IndexOf(focusedNode)] = CreateItem(focusedNode);
			return true;
		}
		public void SetNodeChecked(TreeListNode node, bool check) { Items[nodes.IndexOf(node)].Checked = check; }
		// The cells' texts as they are drawn: a cell that the CustomDrawNodeCell handler takes stays empty.
		public string GetDisplayText(TreeListNode node, TreeListColumn column) {
			var text = Convert.ToString(GetValue(node.Row, column.FieldName));
			var e = new CustomDrawNodeCellEventArgs(node, column, text);
			CustomDrawNodeCell?.Invoke(this, e);
			return e.Handled ? null : text;
		}
		protected virtual TreeListPainter CreatePainter() { return new TreeListPainter(); }
		protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Painter = CreatePainter(); }
		public TreeListPainter Painter { get; private set; }
		public void BeginInit() { }
		public void EndInit() { Fill(); }
	}
}
namespace DevExpress.XtraTreeList.Nodes {
	public class TreeListNode {
		readonly TreeList owner;
		internal TreeListNode(TreeList owner, int id, int parentId, object row) { this.owner = owner; Id = id; ParentId = parentId; Row = row; }
		public int Id { get; }
		internal int ParentId { get; }
		internal object Row { get; }
		public TreeListNode ParentNode { get { return owner.Nodes.FirstOrDefault(n => n.Id == ParentId && n != this); } }
		public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
	}
}
namespace DevExpress.XtraTreeList.Columns {
	public class OptionsColumn {
		public bool AllowEdit { get; set; } = true;
		public bool AllowFocus { get; set; } = true;
		public bool AllowMove { get; set; } = true;
		public bool ReadOnly { get; set; }
	}
	public class TreeListColumn {
		public string Caption { get; set; }
		public string FieldName { get; set; }
		public string Name { get; set; }
		public int MinWidth { get; set; }
		/// <summary>
		/// Visible and VisibleIndex are kept apart here; in DevExpress, a VisibleIndex of -1 hides
		/// the column and showing it gives it an index.
		/// </summary>
		public bool Visible { get; set; }
		public int VisibleIndex { get; set; }
		public RepositoryItem ColumnEdit { get; set; }
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
	}
	public class TreeListColumnCollection : List<TreeListColumn> { }
}
namespace DevExpress.XtraTreeList.Painter {
	public class ColumnInfo { public Rectangle Bounds { get; set; } }
	public class ColumnsInfo {
		public List<ColumnInfo> Columns { get; } = new List<ColumnInfo>();
		public ColumnInfo LastColumnInfo { get { return Columns.LastOrDefault(); } }
	}
	public class PaintAppearance { public AppearanceObject HorzLine { get; } = new AppearanceObject { BackColor = SystemColors.ControlDark }; }
	public class TreeListViewInfo {
		public ColumnsInfo ColumnsInfo { get; } = new ColumnsInfo();
		public PaintAppearance PaintAppearance { get; } = new PaintAppearance();
	}
	public class TreeListDrawInfo {
		public TreeListViewInfo ViewInfo { get; } = new TreeListViewInfo();
		public GraphicsCache Cache { get; set; }
		public Rectangle Bounds { get; set; }
	}
	// Draws the tree list's panel; DrawInfo holds its columns' bounds and the graphics of the paint.
	public class TreeListPainter {
		public TreeListDrawInfo DrawInfo { get; private set; }
		public void Draw(Graphics graphics, Rectangle bounds, IEnumerable<int> columnWidths) {
			DrawInfo = new TreeListDrawInfo { Cache = new GraphicsCache(graphics), Bounds = bounds };
			int x = bounds.X;
			foreach(var width in columnWidths) { DrawInfo.ViewInfo.ColumnsInfo.Columns.Add(new ColumnInfo { Bounds = new Rectangle(x, 0, width, bounds.Height) }); x += width; }
			DrawFilterPanel();
		}
		protected virtual void DrawFilterPanel() { }
	}
}
