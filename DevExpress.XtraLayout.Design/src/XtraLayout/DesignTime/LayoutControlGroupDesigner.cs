/*
 * Designer for layout groups that reports the group's Items as its associated components.
 */
using System.Collections;

namespace DevExpress.XtraLayout.DesignTime {
	public class LayoutControlGroupDesigner:BaseLayoutComponentDesigner {
		public override ICollection AssociatedComponents { get { return Component.Items; } }
		public new LayoutControlGroup Component { get { return (LayoutControlGroup)base.Component; } }
	}
}
