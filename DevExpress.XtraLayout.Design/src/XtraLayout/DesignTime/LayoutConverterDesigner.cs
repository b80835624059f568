/*
 * Adds a LayoutConverterDesignerActionList for the component only while AllowDesigner is true,
 * then lets the base designer register its own action lists.
 */
using DevExpress.Utils.Design;
using DevExpress.XtraLayout.Converter;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DevExpress.XtraLayout.DesignTime {
    public class LayoutConverterDesigner : BaseComponentDesigner {
        protected override void RegisterActionLists(DesignerActionListCollection list) {
            if(AllowDesigner)
                list.Add(new LayoutConverterDesignerActionList(Component as LayoutConverter));
            base.RegisterActionLists(list);
        }
    }
}
