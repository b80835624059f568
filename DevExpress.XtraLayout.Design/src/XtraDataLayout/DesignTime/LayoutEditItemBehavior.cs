/*
 * When the left button is pressed on a LayoutEditItemDrawGlyph whose drawSelection is false, the
 * control is hit-tested at the pointer. If the point falls inside a LayoutEditItem's client area,
 * that item's RepositoryItem becomes the primary selection instead of the layout item. Every other
 * case falls through to the base behavior.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.Drawing.Design;

namespace DevExpress.XtraDataLayout.DesignTime {
    public class LayoutEditItemBehavior : VisualizersBehavior {
        public LayoutEditItemBehavior(DevExpress.XtraLayout.DesignTime.LayoutControlDesigner owner) : base(owner) { }
        public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc) {
            DevExpress.XtraLayout.DesignTime.LayoutEditItemDrawGlyph glyph = g as DevExpress.XtraLayout.DesignTime.LayoutEditItemDrawGlyph;
            if (glyph != null && glyph.drawSelection == false) {
                if (button == System.Windows.Forms.MouseButtons.Left) {
                    if (owner.Component != null && owner.Component.IsHandleCreated) {
                        Point p = ConvertToScreen(Point.Empty);

                        // The origin from ConvertToScreen is subtracted so that the point matches
                        // the control-relative coordinates CalcHitInfo and
                        // ClientAreaRelativeToControl use.
                        Point tempMouseLoc = new Point(mouseLoc.X - p.X, mouseLoc.Y - p.Y);

                        DevExpress.XtraLayout.HitInfo.BaseLayoutItemHitInfo hitInfo = owner.Component.CalcHitInfo(tempMouseLoc);
                        DevExpress.XtraLayout.LayoutEditItem editItem = hitInfo.Item as DevExpress.XtraLayout.LayoutEditItem;
                        if (editItem != null) {
                            // A hit on the item's label or padding, outside its client area, does
                            // not select the repository item and is left to the base.
                            if (editItem.ViewInfo.ClientAreaRelativeToControl.Contains(tempMouseLoc)) {
                                owner.SelectionService.SetSelectedComponents(new object[] { editItem.RepositoryItem }, System.ComponentModel.Design.SelectionTypes.Primary);
                                return true;
                            }
                        }
                    }
                }
            }
            return base.OnMouseDown(g, button, mouseLoc);
        }
    }
}
