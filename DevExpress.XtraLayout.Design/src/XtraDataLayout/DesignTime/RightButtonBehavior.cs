/*
 * Shows the layout control's customization menu when a RightButtonGlyph is pressed with either the
 * right or the left button. The menu is opened later through BeginInvoke, and
 * owner.ShouldClearSelection stays false while it is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Handlers;

namespace DevExpress.XtraDataLayout.DesignTime {
    public class RightButtonBehavior : VisualizersBehavior {
        public RightButtonBehavior(DevExpress.XtraLayout.DesignTime.LayoutControlDesigner owner) : base(owner) { }
        public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc) {
            DevExpress.XtraLayout.DesignTime.RightButtonGlyph glyph = g as DevExpress.XtraLayout.DesignTime.RightButtonGlyph;
            if (glyph != null) {
                if (button == MouseButtons.Right || button == MouseButtons.Left) {
                    if(owner.Component != null && owner.Component.IsHandleCreated) {
                        // BeginInvoke posts the work to the control's message queue, so the menu
                        // opens after this mouse-down has been handled. The lambda captures
                        // mouseLoc and converts it to control coordinates only when it runs.
                        owner.Component.BeginInvoke(new Action(delegate() {
                            try {
                                Point p = ConvertToScreen(Point.Empty);
                                mouseLoc = new Point(mouseLoc.X - p.X, mouseLoc.Y - p.Y);
                                owner.ShouldClearSelection = false;
                                ((DevExpress.XtraLayout.ILayoutControl)owner.Component).CustomizationMenuManager.ShowPopUpMenu(mouseLoc);
                            } catch { } finally {
                                // Runs even if showing the menu throws, so the flag always returns
                                // to true. Any exception from the block is discarded.
                                owner.ShouldClearSelection = true;
                            }
                        }));
                        // Returned before the menu is shown, so the base never handles this press.
                        return true;
                    }
                     
                }
               
            }
            return base.OnMouseDown(g, button, mouseLoc);
        }
    }
}
