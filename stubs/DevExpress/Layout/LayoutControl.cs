// Stands in for the DevExpress layout control runtime (LayoutControl, its items and groups, hit testing, the
// customization form and menu, the drag handler and dispatcher, the converter component): a panel that places
// each item's control at the item's bounds, and the state the layout designer reads and changes. The designer
// types are named by their attributes, as the runtime names its design-time assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Controls;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Handlers;
using DevExpress.XtraLayout.HitInfo;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout {
	static class DesignAssembly {
		internal const string Name = ", DevExpress.XtraLayout.Design";
	}
	public enum SizeConstraintsType { Default, Custom }
	public interface ILayoutControl {
		LayoutControlHandler ActiveHandler { get; }
		CustomizationMenuManager CustomizationMenuManager { get; }
		Form CustomizationForm { get; }
		void ShowCustomizationForm();
		void HideCustomizationForm();
	}
	public class OptionsView { public bool UseParentAutoScaleFactor { get; set; } }
	public class OptionsCustomizationForm { public Rectangle DesignTimeCustomizationFormPositionAndSize { get; set; } }

	[Designer("DevExpress.XtraLayout.DesignTime.LayoutControlDesigner" + DesignAssembly.Name)]
	public class LayoutControl : ScrollableControl, ILayoutControl, IDragDropDispatcherClient, ISupportInitialize, IStyleController {
		LayoutControlGroup root;
		public LayoutControl() {
			ActiveHandler = new LayoutControlHandler(this);
			CustomizationMenuManager = new CustomizationMenuManager(this);
		}
		public LayoutControlGroup Root {
			get { return root; }
			set { root = value; if(root != null) root.OwnerControl = this; PerformLayout(); }
		}
		public bool AllowCustomization { get; set; } = true;
		public OptionsView OptionsView { get; } = new OptionsView();
		public OptionsCustomizationForm OptionsCustomizationForm { get; } = new OptionsCustomizationForm();
		public LayoutControlHandler ActiveHandler { get; }
		public CustomizationMenuManager CustomizationMenuManager { get; }
		public Form CustomizationForm { get; private set; }
		public object ClientDescriptor { get { return this; } }
		public IEnumerable<BaseLayoutItem> AllItems { get { return root == null ? Enumerable.Empty<BaseLayoutItem>() : root.Flatten(); } }
		// The customization form lists the items that are hidden from the layout.
		public void ShowCustomizationForm() {
			if(CustomizationForm == null || CustomizationForm.IsDisposed) {
				CustomizationForm = new Form { Text = "Customization", ShowInTaskbar = false, Size = new Size(200, 300) };
				var list = new ListBox { Dock = DockStyle.Fill };
				// The hidden items are listed once, when the form is made, so items hidden later
				// stay off the list until the form is disposed; the DevExpress customization form
				// keeps its list current.
				list.Items.AddRange(AllItems.Where(i => i.Visibility == LayoutVisibility.Never).Select(i => (object)i.Text).ToArray());
				CustomizationForm.Controls.Add(list);
			}
			CustomizationForm.Show();
		}
		public void HideCustomizationForm() { CustomizationForm?.Hide(); }
		public BaseLayoutItemHitInfo CalcHitInfo(Point point) {
			// Groups are never returned here, so a point inside a group gives the last plain item
			// there or null; the DevExpress hit info can also name a group.
			return new BaseLayoutItemHitInfo(AllItems.LastOrDefault(i => !(i is LayoutControlGroup) && i.Bounds.Contains(point)));
		}
		// Each label takes the widest item text, and the controls are placed again.
		public void BestFit() {
			var items = AllItems.OfType<LayoutControlItem>().Where(i => i.TextVisible).ToList();
			int width = items.Count == 0 ? 0 : items.Max(i => TextRenderer.MeasureText(i.Text ?? "", Font).Width);
			foreach(var item in items) item.TextSize = new Size(width, Font.Height);
			PerformLayout();
		}
		protected override void OnLayout(LayoutEventArgs e) {
			base.OnLayout(e);
			// Each control goes to its item's own Location and Size as they were set, and this
			// stub arranges nothing; DevExpress computes the items' bounds from the group tree.
			foreach(var item in AllItems.OfType<LayoutControlItem>())
				if(item.Control != null) {
					if(item.Control.Parent != this) Controls.Add(item.Control);
					item.Control.Bounds = item.ClientArea;
					item.Control.Visible = item.Visibility != LayoutVisibility.Never;
				}
		}
		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			foreach(var item in AllItems.OfType<LayoutControlItem>().Where(i => i.TextVisible))
				TextRenderer.DrawText(e.Graphics, item.Text, Font, new Point(item.Bounds.X + item.Padding.Left, item.Bounds.Y + item.Padding.Top), ForeColor);
		}
		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			ActiveHandler.ProcessMessage(EventType.MouseUp, e);
		}
		public void BeginInit() { }
		public void EndInit() { PerformLayout(); }
	}

	public class BaseLayoutItem : Component, ISupportInitialize {
		string name;
		public string Name { get { return Site != null ? Site.Name : name; } set { name = value; } }
		public string Text { get; set; }
		public bool TextVisible { get; set; } = true;
		public Point Location { get; set; }
		public Size Size { get; set; }
		public Rectangle Bounds { get { return new Rectangle(Location, Size); } }
		public Size TextSize { get; set; }
		public Locations TextLocation { get; set; }
		public Utils.Padding Padding { get; set; } = new Utils.Padding(5, 5, 5, 5);
		public LayoutVisibility Visibility { get; set; }
		public BaseLayoutItem Parent { get; internal set; }
		// The layout control the item stands in, through its groups; null for an item in no layout.
		public ILayoutControl Owner { get { return Parent != null ? Parent.Owner : OwnerControl; } }
		internal LayoutControl OwnerControl;
		public void BeginInit() { }
		public void EndInit() { }
		internal virtual IEnumerable<BaseLayoutItem> Flatten() { yield return this; }
	}

	[Designer("DevExpress.XtraLayout.DesignTime.LayoutControlItemDesigner" + DesignAssembly.Name)]
	public class LayoutControlItem : BaseLayoutItem, IBindableComponent {
		ControlBindingsCollection dataBindings;
		BindingContext bindingContext;
		public Control Control { get; set; }
		public ContentAlignment ControlAlignment { get; set; }
		public bool FillControlToClientArea { get; set; } = true;
		public Size MaxSize { get; set; }
		public Size MinSize { get; set; }
		public SizeConstraintsType SizeConstraintsType { get; set; }
		// The control's area: the item's bounds less its padding and its label.
		public Rectangle ClientArea {
			get {
				var r = new Rectangle(Location.X + Padding.Left, Location.Y + Padding.Top, Size.Width - Padding.Left - Padding.Right, Size.Height - Padding.Top - Padding.Bottom);
				if(!TextVisible) return r;
				if(TextLocation == Locations.Top) return new Rectangle(r.X, r.Y + TextSize.Height + 2, r.Width, Math.Max(0, r.Height - TextSize.Height - 2));
				return new Rectangle(r.X + TextSize.Width + 5, r.Y, Math.Max(0, r.Width - TextSize.Width - 5), r.Height);
			}
		}
		public ControlBindingsCollection DataBindings { get { return dataBindings ?? (dataBindings = new ControlBindingsCollection(this)); } }
		public BindingContext BindingContext {
			get { return bindingContext ?? Control?.FindForm()?.BindingContext ?? (bindingContext = new BindingContext()); }
			set { bindingContext = value; }
		}
	}

	public class LayoutEditItemViewInfo {
		readonly LayoutEditItem item;
		internal LayoutEditItemViewInfo(LayoutEditItem item) { this.item = item; }
		public Rectangle ClientAreaRelativeToControl { get { return item.ClientArea; } }
	}
	[Designer("DevExpress.XtraLayout.DesignTime.LayoutEditItemDesigner" + DesignAssembly.Name)]
	public class LayoutEditItem : LayoutControlItem {
		public LayoutEditItem() { ViewInfo = new LayoutEditItemViewInfo(this); }
		public BaseEdit Edit { get { return Control as BaseEdit; } set { Control = value; } }
		[Editor("DevExpress.XtraLayout.Design.LayoutEditRepositoryItemUITypeEditor" + DesignAssembly.Name, typeof(UITypeEditor))]
		public RepositoryItem RepositoryItem { get; set; }
		public object EditValue { get { return Edit?.EditValue; } set { if(Edit != null) Edit.EditValue = value; } }
		public LayoutEditItemViewInfo ViewInfo { get; }
	}

	public class LayoutGroupItemCollection : CollectionBase {
		readonly BaseLayoutItem group;
		internal LayoutGroupItemCollection(BaseLayoutItem group) { this.group = group; }
		public BaseLayoutItem this[int index] { get { return (BaseLayoutItem)List[index]; } }
		public void Add(BaseLayoutItem item) { List.Add(item); }
		public void AddRange(BaseLayoutItem[] items) { foreach(var item in items) Add(item); }
		public void Remove(BaseLayoutItem item) { List.Remove(item); }
		protected override void OnInsertComplete(int index, object value) { ((BaseLayoutItem)value).Parent = group; }
		protected override void OnRemoveComplete(int index, object value) { ((BaseLayoutItem)value).Parent = null; }
		protected override void OnClearComplete() { }
		protected override void OnClear() { foreach(BaseLayoutItem item in List) item.Parent = null; }
	}
	[Designer("DevExpress.XtraLayout.DesignTime.LayoutControlGroupDesigner" + DesignAssembly.Name)]
	public class LayoutControlGroup : BaseLayoutItem {
		public LayoutControlGroup() { Items = new LayoutGroupItemCollection(this); }
		[Editor("DevExpress.XtraLayout.Design.GroupCollectionEditor" + DesignAssembly.Name, typeof(UITypeEditor))]
		public LayoutGroupItemCollection Items { get; }
		public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
		public bool GroupBordersVisible { get; set; } = true;
		internal override IEnumerable<BaseLayoutItem> Flatten() {
			yield return this;
			foreach(BaseLayoutItem item in Items) foreach(var inner in item.Flatten()) yield return inner;
		}
	}
	[Designer("DevExpress.XtraLayout.DesignTime.TabbedGroupDesigner" + DesignAssembly.Name)]
	public class TabbedControlGroup : BaseLayoutItem {
		public TabbedControlGroup() { TabPages = new LayoutGroupItemCollection(this); }
		[Editor("DevExpress.XtraLayout.Design.TabbedGroupCollectionEditor" + DesignAssembly.Name, typeof(UITypeEditor))]
		public LayoutGroupItemCollection TabPages { get; }
		internal override IEnumerable<BaseLayoutItem> Flatten() {
			yield return this;
			foreach(BaseLayoutItem item in TabPages) foreach(var inner in item.Flatten()) yield return inner;
		}
	}
}
namespace DevExpress.XtraLayout.Utils {
	/// <summary>
	/// Only two values here; the DevExpress enum also has OnlyInCustomization and OnlyInRuntime.
	/// </summary>
	public enum LayoutVisibility { Always, Never }
	public struct Padding {
		public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
		public int Left { get; set; }
		public int Right { get; set; }
		public int Top { get; set; }
		public int Bottom { get; set; }
	}
	public static class ResourceImageHelperCore {
		public static Bitmap CreateBitmapFromResources(string name, System.Reflection.Assembly assembly) {
			using(var stream = assembly.GetManifestResourceStream(name))
				return new Bitmap(stream ?? throw new ArgumentException("No resource " + name, nameof(name)));
		}
	}
}
namespace DevExpress.XtraLayout.HitInfo {
	public class BaseLayoutItemHitInfo {
		public BaseLayoutItemHitInfo(BaseLayoutItem item) { Item = item; }
		public BaseLayoutItem Item { get; }
	}
}
namespace DevExpress.XtraLayout.Helpers {
	public class FlatItemsList {
		public List<BaseLayoutItem> GetItemsList(BaseLayoutItem root) { return root.Flatten().ToList(); }
	}
	// Tells a view model's commands to ask again whether they can run.
	public static class LayoutNotify {
		public static event EventHandler CanExecuteChanged;
		public static void RaiseCanExecuteChanged(object viewModel, System.Linq.Expressions.Expression<Action> command) {
			CanExecuteChanged?.Invoke(viewModel, EventArgs.Empty);
		}
	}
}
namespace DevExpress.XtraLayout.Converter {
	[Designer("DevExpress.XtraLayout.DesignTime.LayoutConverterDesigner" + DesignAssembly.Name)]
	public class LayoutConverter : Component { }
}
namespace DevExpress.XtraLayout.Customization {
	// The layout's own popup menu: customize the layout or hide the customization form.
	public class CustomizationMenuManager {
		readonly LayoutControl owner;
		internal CustomizationMenuManager(LayoutControl owner) { this.owner = owner; }
		public DXPopupMenu Menu { get; private set; }
		public void ShowPopUpMenu(Point point) {
			Menu = new DXPopupMenu();
			Menu.Items.Add("Customize Layout", null, (s, e) => owner.ShowCustomizationForm());
			Menu.Items.Add("Hide Customization Form", null, (s, e) => owner.HideCustomizationForm());
			Menu.Show(owner, point);
		}
	}
}
namespace DevExpress.XtraLayout.Handlers {
	public enum LayoutHandlerState { Normal, Dragging }
	public interface IDragDropDispatcherClient { object ClientDescriptor { get; } }
	// Drags an item: a press on an item starts it, moves follow it, the release drops the item there.
	public class LayoutControlHandler {
		readonly LayoutControl owner;
		Point pressPoint, itemStart;
		internal LayoutControlHandler(LayoutControl owner) { this.owner = owner; }
		public LayoutHandlerState State { get; private set; }
		public BaseLayoutItem DragItem { get; private set; }
		public void ProcessMessage(EventType type, MouseEventArgs e) {
			if(type == EventType.MouseDown) {
				DragItem = owner.CalcHitInfo(e.Location).Item;
				if(DragItem == null) return;
				State = LayoutHandlerState.Dragging;
				pressPoint = e.Location;
				itemStart = DragItem.Location;
			} else if(State == LayoutHandlerState.Dragging) {
				DragItem.Location = new Point(itemStart.X + e.X - pressPoint.X, itemStart.Y + e.Y - pressPoint.Y);
				owner.PerformLayout();
				if(type == EventType.MouseUp) { State = LayoutHandlerState.Normal; owner.Capture = false; }
			}
		}
	}
	public class DragDropDispatcherFactory {
		public static DragDropDispatcherFactory Default { get; } = new DragDropDispatcherFactory();
		// A layout control is its own client descriptor.
		public void ProcessMouseEvent(object clientDescriptor, ProcessEventEventArgs e) {
			var client = clientDescriptor as LayoutControl;
			if(client != null && e.Type != EventType.MouseDown) client.ActiveHandler.ProcessMessage(e.Type, (MouseEventArgs)e.Args);
		}
	}
}
namespace DevExpress.Utils.Controls {
	public enum EventType { MouseDown, MouseMove, MouseUp }
	public class ProcessEventEventArgs : EventArgs {
		public ProcessEventEventArgs(EventType type, EventArgs args) { Type = type; Args = args; }
		public EventType Type { get; }
		public EventArgs Args { get; }
	}
}
namespace DevExpress.Utils.Menu {
	/// <summary>
	/// Here the menu is itself a ContextMenuStrip and is shown through its own Show; the DevExpress
	/// popup menu only describes its items and is shown by a menu manager.
	/// </summary>
	public class DXPopupMenu : ContextMenuStrip {
		public event EventHandler CloseUp;
		protected override void OnClosed(ToolStripDropDownClosedEventArgs e) {
			base.OnClosed(e);
			CloseUp?.Invoke(this, EventArgs.Empty);
		}
	}
}
