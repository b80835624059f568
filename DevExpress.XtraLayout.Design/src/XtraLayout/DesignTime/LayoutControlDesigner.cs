using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms.Design;

namespace DevExpress.XtraLayout.DesignTime {
	/// <summary>
	/// The layout control's designer: its smart tag, the customization form, and the designer host that
	/// the action list works through.
	/// </summary>
	public class BaseLayoutControlDesigner : ControlDesigner {
		public new LayoutControl Component { get { return (LayoutControl)base.Component; } }
		public IDesignerHost DesignerHost { get { return (IDesignerHost)GetService(typeof(IDesignerHost)); } }
		public override DesignerActionListCollection ActionLists {
			get { return new DesignerActionListCollection(new DesignerActionList[] { new LayoutControlDesignerActionList(this) }); }
		}
		public bool CanShowCustomization() {
			return Component.CustomizationForm == null || !Component.CustomizationForm.Visible;
		}
		/// <summary>
		/// Items left in the designer's container that no layout holds.
		/// </summary>
		public bool CanDeleteUnusedItems() {
			return DesignerHost.Container.Components.OfType<BaseLayoutItem>().Any(item => item.Owner == null);
		}
		public void ShowCustomization(bool show) {
			if(show) Component.ShowCustomizationForm();
			else Component.HideCustomizationForm();
		}
	}
	/// <summary>
	/// Follows the designer's selection: a change is handled once the selection timer ticks, so a burst of
	/// changes repaints the layout once.
	/// </summary>
	public class LayoutControlDesigner : BaseLayoutControlDesigner {
		internal System.Windows.Forms.Timer selectionTimer = new System.Windows.Forms.Timer { Interval = 100 };
		public ISelectionService SelectionService { get { return (ISelectionService)GetService(typeof(ISelectionService)); } }
		public bool ShouldClearSelection { get; set; } = true;
		public bool LockTransitionCreate { get; set; }
		public override void Initialize(IComponent component) {
			base.Initialize(component);
			selectionTimer.Tick += (s, e) => DoSelectionChanged();
			if(SelectionService != null) SelectionService.SelectionChanged += (s, e) => selectionTimer.Start();
		}
		public void DoSelectionChanged() {
			selectionTimer.Stop();
			Component.Invalidate();
		}
		protected override void Dispose(bool disposing) {
			if(disposing) selectionTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
