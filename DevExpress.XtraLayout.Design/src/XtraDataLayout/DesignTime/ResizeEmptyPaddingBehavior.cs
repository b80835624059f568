/*
 * Grabs mouse capture for the layout control when the pointer enters a padding glyph. Capture is
 * released on leave only when the control's active handler is idle.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Handlers;

namespace DevExpress.XtraDataLayout.DesignTime {
    public class ResizeEmptyPaddingBehavior : VisualizersBehavior {
        public ResizeEmptyPaddingBehavior(DevExpress.XtraLayout.DesignTime.LayoutControlDesigner owner) : base(owner) { }
        public override bool OnMouseEnter(Glyph g) {
            if (owner == null || owner.Component == null) return base.OnMouseEnter(g);
            // Capture is only taken on a visible control. Returning true claims the event even
            // when it is hidden.
            if (owner.Component.Visible)
                owner.Component.Capture = true;
            return true;
        }
        public override bool OnMouseLeave(Glyph g) {
            if (owner == null || owner.Component == null) return true;
            DevExpress.XtraLayout.ILayoutControl layoutControl = owner.Component;
            if (layoutControl == null || layoutControl.ActiveHandler == null)
                return true;
            // In any handler state other than Normal the capture is kept after the pointer leaves
            // the glyph.
            if (layoutControl.ActiveHandler.State == LayoutHandlerState.Normal)
                if (owner.Component.Visible)
                    owner.Component.Capture = false;
            return true;
        }
    }
}
