using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraLayout;

namespace DevExpress.XtraDataLayout.DesignTime {
	/// <summary>
	/// The data layout control's designer: generates the layout from the binding info.
	/// </summary>
	public class DataLayoutDesigner : DevExpress.XtraLayout.DesignTime.LayoutControlDesigner {
		const int ItemHeight = 30;
		public new DataLayoutControl Component { get { return (DataLayoutControl)base.Component; } }
		/// <summary>
		/// One item for each checked field, holding a new editor of the field's editor type bound to it; a
		/// field with inner fields becomes a group of them. With several columns the items fill the rows left
		/// to right. The items already in the layout stay only when keepExistingItems is set.
		/// </summary>
		public void UpdateLayout(LayoutElementsBindingInfo info, bool multiColumn, bool keepExistingItems) {
			using(var transaction = DesignerHost.CreateTransaction("Generate Layout")) {
				if(Component.Root == null) Component.Root = (LayoutControlGroup)DesignerHost.CreateComponent(typeof(LayoutControlGroup));
				if(!keepExistingItems) Component.Root.Items.Clear();
				int columns = multiColumn ? info.ColumnCount : 1;
				int width = Math.Max(Component.Width, 200) / columns;
				int top = Component.Root.Items.Cast<BaseLayoutItem>().Select(i => i.Bounds.Bottom).DefaultIfEmpty(0).Max();
				int index = 0;
				foreach(var binding in info.GetAllBindings().Where(b => b.Visible)) {
					var item = binding.InnerLayoutElementsBindingInfo != null ? CreateGroup(binding) : CreateItem(binding);
					item.Location = new Point(index % columns * width, top + index / columns * ItemHeight);
					item.Size = new Size(width, item.Size.Height > 0 ? item.Size.Height : ItemHeight);
					Component.Root.Items.Add(item);
					if(item is LayoutControlGroup group)
						foreach(BaseLayoutItem inner in group.Items) inner.Location = new Point(inner.Location.X + item.Location.X, inner.Location.Y + item.Location.Y);
					if(item is LayoutControlGroup) index += columns - index % columns;
					else index++;
				}
				Component.PerformLayout();
				transaction.Commit();
			}
		}
		BaseLayoutItem CreateItem(LayoutElementBindingInfo binding) {
			var editor = (Control)DesignerHost.CreateComponent(binding.EditorType);
			editor.DataBindings.Add(binding.BoundPropertyName, Component.DataSource, (string.IsNullOrEmpty(Component.DataMember) ? "" : Component.DataMember + ".") + binding.DataMember, true);
			var item = (LayoutControlItem)DesignerHost.CreateComponent(typeof(LayoutControlItem));
			item.Text = binding.GetCaption();
			item.Control = editor;
			return item;
		}
		BaseLayoutItem CreateGroup(LayoutElementBindingInfo binding) {
			var group = (LayoutControlGroup)DesignerHost.CreateComponent(typeof(LayoutControlGroup));
			group.Text = binding.GetCaption();
			int top = ItemHeight;
			foreach(var inner in binding.InnerLayoutElementsBindingInfo.GetAllBindings().Where(b => b.Visible && b.InnerLayoutElementsBindingInfo == null)) {
				var item = CreateItem(inner);
				item.Location = new Point(0, top);
				item.Size = new Size(Math.Max(Component.Width, 200), ItemHeight);
				group.Items.Add(item);
				top += ItemHeight;
			}
			group.Size = new Size(0, top);
			return group;
		}
	}
	/// <summary>
	/// A page of the data layout wizard.
	/// </summary>
	public class LayoutBasedWizardPage : UserControl {
		public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();
	}
}
