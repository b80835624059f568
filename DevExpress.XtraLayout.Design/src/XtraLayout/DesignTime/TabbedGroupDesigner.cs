/*
 * Designer for tabbed groups that reports the group's TabPages as its associated components.
 */
using System.Collections;

namespace DevExpress.XtraLayout.DesignTime {
	public class TabbedGroupDesigner:BaseLayoutComponentDesigner {
		public override ICollection AssociatedComponents { get { return Component.TabPages; } }
		public new TabbedControlGroup Component { get { return (TabbedControlGroup)base.Component; } }
	}
}
