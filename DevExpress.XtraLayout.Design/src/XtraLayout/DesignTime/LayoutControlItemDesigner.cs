/*
 * Designers for layout control items; the edit-item variant reports its single Edit as the
 * associated component, wrapped in a one-element array.
 */
namespace DevExpress.XtraLayout.DesignTime {
	 public class LayoutControlItemDesigner:BaseLayoutComponentDesigner {
		public new LayoutControlItem Component { get { return (LayoutControlItem)base.Component; } }
	}

	public class LayoutEditItemDesigner:LayoutControlItemDesigner {
		public override System.Collections.ICollection AssociatedComponents { get { return new object[] { Component.Edit }; } }
		public new LayoutEditItem Component { get { return (LayoutEditItem)base.Component; } }
	}
}
