/*
 * Design-time adorner glyphs for layout items, each painting in adorner-window coordinates and
 * reporting a cursor from GetHitTest. Bounds passed in are shifted by the behavior's
 * OwnerRectInAdornerWindow location so they line up with the owner control. RightButtonGlyph and
 * LayoutEditItemDrawGlyph shrink to Rectangle.Empty when they fall outside their component bounds,
 * so they get no hit and their drawing is confined to an empty or clipped area. SelectionDrawGlyph
 * hatches its rectangle, and LayoutEditItemDrawGlyph draws a selection border around an item
 * through a method resolved once by reflection.
 */
using System;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using DevExpress.XtraLayout.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraLayout.HitInfo;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using DevExpress.XtraLayout;
using System.Windows.Forms.Design;
using DevExpress.XtraLayout.DesignTime;
using DevExpress.Utils;
using System.Windows.Forms;

namespace DevExpress.XtraLayout.DesignTime {
    public class RightButtonGlyph : BaseGlyph {
        Bitmap glyph;
        public RightButtonGlyph(DevExpress.XtraDataLayout.DesignTime.VisualizersBehavior behavior, Rectangle rect, Rectangle componentRect) : base(behavior, rect, componentRect, "*") { }

        /// <summary>
        /// The black fill sits behind the drop-down image so that its transparent parts show black
        /// rather than the control underneath.
        /// </summary>
        public override void Paint(PaintEventArgs pe) {
            pe.Graphics.FillRectangle(Brushes.Black, itemBounds);
            pe.Graphics.DrawImage(DropDownGlyph, itemBounds);
        }
        Bitmap DropDownGlyph {
            get {
                // The bitmap is loaded and made transparent on first use and then kept for later
                // paints and bound calculations.
                if(glyph == null) {
                    glyph = ResourceImageHelperCore.CreateBitmapFromResources("DevExpress.XtraLayout.Design.Images.Drop-Down.png", System.Reflection.Assembly.GetExecutingAssembly());
                    glyph.MakeTransparent();
                }
                return glyph;
            }
        }

        /// <summary>
        /// Places the image near the item's top-left corner. For example, with a 100x60 item and a
        /// 16x16 image, 100 &gt; 36 moves X right by 20 and 60 &gt; 32 moves Y down by 18. A 30x20
        /// item keeps its X and moves down only 2.
        /// </summary>
        protected override void CalculateBounds() {
            inflateH = 2;
            inflateW = 20;
            itemBounds = ConvertToScreen(itemBounds);
            Size size = DropDownGlyph.Size;
            if(itemBounds.Width > size.Width + inflateW) itemBounds.X += inflateW;
            if(itemBounds.Height > size.Height * 2) {
                itemBounds.Y += size.Height + inflateH;
            }
            else {
                itemBounds.Y += inflateH;
            }
            itemBounds.Width = size.Width;
            itemBounds.Height = size.Height;
            componentBounds = ConvertToScreen(componentBounds);
            // A glyph that does not fit inside the component is emptied, so Contains then fails
            // for every point and no cursor is reported.
            if(!componentBounds.Contains(itemBounds)) itemBounds = Rectangle.Empty;
        }

        public override Cursor GetHitTest(Point p) {
            if(itemBounds.Contains(p)) return Cursors.Arrow;
            return null;
        }
    }

    public class CenterConstraintsGlyphWithImage : Glyph {
        Image imageCore;
        Rectangle rectCore;
        Rectangle componentRectCore;

        public CenterConstraintsGlyphWithImage(DevExpress.XtraDataLayout.DesignTime.VisualizersBehavior behavior, Rectangle rect, Rectangle componentRect, Image image) : base(behavior) {
            imageCore = image;
            this.rectCore = rect;
            this.componentRectCore = componentRect;
            // The image is assigned before this call because the centering reads its size.
            CalculateBounds();
        }
        protected Rectangle ConvertToScreen(Rectangle rectangle) {
            rectangle.Offset(((DevExpress.XtraDataLayout.DesignTime.VisualizersBehavior)Behavior).OwnerRectInAdornerWindow().Location);
            return rectangle;
        }
        public override void Paint(PaintEventArgs pe) {
            if(rectCore == Rectangle.Empty) return;
            if(imageCore == null) return;
            Rectangle glyphBounds = ((DevExpress.XtraDataLayout.DesignTime.VisualizersBehavior)Behavior).OwnerRectInAdornerWindow();
            // The clip is set to the owner rectangle so the image cannot draw past the owner. The
            // graphics state is saved and restored so later glyphs paint without that clip.
            if(!pe.ClipRectangle.IntersectsWith(rectCore)) return;
            GraphicsState state = pe.Graphics.Save();
            pe.Graphics.SetClip(glyphBounds);
            pe.Graphics.DrawImageUnscaled(imageCore, rectCore);
            pe.Graphics.Restore(state);
        }
        public override Cursor GetHitTest(Point p) {
            if(rectCore.Contains(p)) return Cursors.Arrow;
            return null;
        }
        protected virtual void CalculateBounds() {
            rectCore = ConvertToScreen(rectCore);
            // Centers the image in the converted rectangle. For example, a 100x40 rectangle at
            // (0,0) with a 16x16 image gives (42,12,16,16).
            rectCore = new Rectangle(rectCore.X + rectCore.Width / 2 - imageCore.Width / 2, rectCore.Y + rectCore.Height / 2 - imageCore.Height / 2, imageCore.Width, imageCore.Height);
        }
    }

    public class SelectionDrawGlyph : Glyph {
        Rectangle glyphBounds;

        public SelectionDrawGlyph(Behavior behavior, Rectangle itemRect) : base(behavior) {
            glyphBounds = itemRect;
        }
        public override Cursor GetHitTest(Point p) {
            return null;
        }
        public override void Paint(PaintEventArgs pe) {
            pe.Graphics.FillRectangle(SelectionBrush, glyphBounds);
        }
        /// <summary>
        /// Shared by all instances: a 50% hatch of the dark control color over a transparent
        /// background.
        /// </summary>
        static HatchBrush SelectionBrush = new HatchBrush(HatchStyle.Percent50, SystemColors.ControlDarkDark, Color.Transparent);
    }

    class GrabHandleDrawGlyph : Glyph {
        Rectangle glyphBounds;

        public GrabHandleDrawGlyph(Behavior behavior, Rectangle itemRect) : base(behavior) {
            glyphBounds = itemRect;
        }
        public override Cursor GetHitTest(Point p) {
            return null;
        }
        public override void Paint(PaintEventArgs pe) {   }
    }

   

    public class LayoutEditItemDrawGlyph : BaseGlyph {
        /// <summary>
        /// When false, Paint draws nothing, but hit testing still reports the move cursor.
        /// </summary>
        internal readonly bool drawSelection;

        public LayoutEditItemDrawGlyph(DevExpress.XtraDataLayout.DesignTime.VisualizersBehavior behavior, Rectangle rect, Rectangle componentRect, bool drawSelection) : base(behavior, rect, componentRect, "*") {
            this.drawSelection = drawSelection;
        }
        protected override void CalculateBounds() {
            itemBounds = ConvertToScreen(itemBounds);
            componentBounds = ConvertToScreen(componentBounds);
            if(!componentBounds.Contains(itemBounds)) itemBounds = Rectangle.Empty;
        }
        public override Cursor GetHitTest(Point p) {
            if(!itemBounds.Contains(p)) return null;
            return Cursors.SizeAll;
        }
        public override void Paint(PaintEventArgs pe) {
            if(!drawSelection)
                return;
            GraphicsState state = pe.Graphics.Save();
            try {
                // Excluding the item inflated by 1 keeps the border, drawn on the item inflated by
                // 2, in the outer band only, off the item itself.
                pe.Graphics.SetClip(Rectangle.Inflate(itemBounds, 1, 1), CombineMode.Exclude);
                // The nullable flag records that the lookup was tried, so a failed lookup is not
                // repeated on every paint.
                if(drawSelectionMethod == null && !canDrawSelectionViaDesignerUtils.HasValue) {
                    var designerUtils = DevExpress.Data.Internal.SafeTypeResolver.GetKnownType(typeof(Glyph).Assembly, "System.Windows.Forms.Design.DesignerUtils", false, default(bool?));
                    if (designerUtils != null) {
                        drawSelectionMethod = designerUtils.GetMethod("DrawSelectionBorder", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
                    }
                    canDrawSelectionViaDesignerUtils = (drawSelectionMethod != null);
                }
                if(drawSelectionMethod != null)
                    drawSelectionMethod.Invoke(null, new object[] { pe.Graphics, Rectangle.Inflate(itemBounds, 2, 2) });
            }
            finally {
                // Runs even if the reflected call throws, so the exclusion clip never leaks to
                // later painting.
                pe.Graphics.Restore(state);
            }
        }
        static bool? canDrawSelectionViaDesignerUtils = null;
        static System.Reflection.MethodInfo drawSelectionMethod = null;
    }
}
