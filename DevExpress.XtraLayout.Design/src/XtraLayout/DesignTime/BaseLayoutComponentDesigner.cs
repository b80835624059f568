/*
 * Base designer for layout items: it exposes the designed component as a BaseLayoutItem and, when
 * AllowDesigner is true, adds the customization-form smart-tag list before the base class
 * registers its own lists.
 */
using System.Collections;
using System.ComponentModel.Design;
using DevExpress.Utils.Design;

namespace DevExpress.XtraLayout.DesignTime {
	public class BaseLayoutComponentDesigner:BaseComponentDesigner {
		protected ArrayList components=new ArrayList();
		public new BaseLayoutItem Component { get { return (BaseLayoutItem)base.Component; } }
		protected override void RegisterActionLists(DesignerActionListCollection list) {
			if(AllowDesigner) {
				list.Add(CreateBaseLayoutItemActionList());
			}
			base.RegisterActionLists(list);
		}
		DesignerActionList CreateBaseLayoutItemActionList() {
			return new BaseLayoutItemDesignerActionList(Component);
		}
	}
}
