/*
 * Defines small adorner glyphs that the design-time VisualizersBehavior draws over layout items.
 * BaseGlyph converts an item rectangle into adorner-window coordinates, fits a 7-point caption box
 * to it, and clears the box to Rectangle.Empty when it falls outside the component's bounds; a
 * cleared glyph paints nothing and never reports a hit. Every derived glyph recomputes bounds in
 * an override that the base constructor calls, so the override runs before the derived constructor
 * body does. BindingGlyph shows a caption, DragWidgetGlyph draws a move image, and
 * ResizeEmptyPaddingGlyph is invisible and only supplies a resize cursor.
 */
using System;
using System.Linq;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Controls;
using DevExpress.XtraDataLayout.DesignTime;

namespace DevExpress.XtraLayout.DesignTime {
	public abstract class BaseGlyph : Glyph {
		/// <summary>
		/// itemBounds is the painted and hit-tested box, including its inflation, while textBounds
		/// is the uninflated area in which the caption is drawn.
		/// </summary>
		protected Rectangle itemBounds, textBounds, componentBounds;
		protected string caption;
		protected AppearanceObject appearance;
		/// <summary>
		/// inflateW and inflateH are set before CalculateBounds runs, so an override has to assign
		/// its own values inside CalculateBounds.
		/// </summary>
		protected int inflateW, inflateH;
		public BaseGlyph(VisualizersBehavior behavior, Rectangle rect, Rectangle componentRect, string caption) : base(behavior) {
			itemBounds = rect;
			componentBounds = componentRect;
			this.caption = caption;
			InitAppearance();
			inflateH = 0;
			inflateW = 1;
			CalculateBounds();
		}
		protected void InitAppearance() {
			appearance = new AppearanceObject();
			appearance.Font = Control.DefaultFont;
			appearance.Font = new Font(appearance.Font.FontFamily, 7f);
			appearance.TextOptions.HAlignment = HorzAlignment.Center;
			appearance.TextOptions.VAlignment = VertAlignment.Center;
			appearance.TextOptions.Trimming = Trimming.EllipsisCharacter;
			TuneAppearanceColors();
		}
		protected virtual void TuneAppearanceColors() {
			appearance.BackColor = Color.FromArgb(202, 228, 174);
			appearance.BorderColor = Color.FromArgb(122, 156, 85);
			appearance.ForeColor = Color.FromArgb(68, 81, 53);
		}
		/// <summary>
		/// For a 100-pixel-wide item and a 40-pixel caption, with inflateW 1, the test 100 &gt; 42
		/// holds, so X moves by 58; the text box is 40 wide, and inflating it gives a 42-wide glyph
		/// whose right edge meets the item's right edge.
		/// </summary>
		protected virtual void CalculateBounds() {
			GraphicsCache cache = GraphicsInfo.Default.AddGraphicsCache();
			this.itemBounds = ConvertToScreen(this.itemBounds);
			var textSize = appearance.CalcTextSize(cache, caption, this.itemBounds.Width);
			Size size = textSize.ToSize();
			if(itemBounds.Width > size.Width + inflateW * 2) {
				itemBounds.X += itemBounds.Width - (size.Width + inflateW * 2);
			} else {
				size.Width -= inflateW * 2 + 1;
				itemBounds.X += inflateW;
			}
			itemBounds.Y += inflateH;
			itemBounds.Width = size.Width;
			itemBounds.Height = size.Height;
			textBounds = itemBounds;
			itemBounds.Inflate(inflateW, inflateH);
			componentBounds = ConvertToScreen(componentBounds);
			if(!componentBounds.Contains(itemBounds)) {
				itemBounds = Rectangle.Empty;
			}
			GraphicsInfo.Default.ReleaseGraphics();
		}
		/// <summary>
		/// The owner rectangle's location in the adorner window serves as the offset, so the result
		/// is in adorner-window coordinates rather than control coordinates.
		/// </summary>
		protected Rectangle ConvertToScreen(Rectangle rectangle) {
			rectangle.Offset(((VisualizersBehavior)this.Behavior).OwnerRectInAdornerWindow().Location);
			return rectangle;
		}
		public override void Paint(PaintEventArgs pe) {
			if (itemBounds == Rectangle.Empty) return;
			// Glyphs outside the invalidated area are skipped, so a repaint only draws the glyphs
			// it touches.
			if(!pe.ClipRectangle.IntersectsWith(itemBounds)) return;
			GraphicsInfo.Default.AddGraphics(pe.Graphics);
			appearance.DrawBackground(GraphicsInfo.Default.Cache, itemBounds);
			pe.Graphics.DrawRectangle(appearance.GetBorderPen(GraphicsInfo.Default.Cache), itemBounds);
			appearance.DrawString(GraphicsInfo.Default.Cache, caption, textBounds);
			GraphicsInfo.Default.ReleaseGraphics();
		}
		public override Cursor GetHitTest(Point p) {
			if(itemBounds.Contains(p))
				return DXCursors.GetCursor(Cursors.Hand);
			return null;
		}
	}
	public class BindingGlyph : BaseGlyph {
		public readonly LayoutControlItem LayoutControlItem;
		public BindingGlyph(VisualizersBehavior behavior, Rectangle rect, Rectangle componentRect, string caption, LayoutControlItem layoutControlItem) 
			: base(behavior, rect, componentRect, caption) {
			this.LayoutControlItem = layoutControlItem;
		}
		/// <summary>
		/// After this call the glyph stops both painting and hit-testing, just as it does when it
		/// falls outside the component.
		/// </summary>
		public void ClearItemBounds() {
			this.itemBounds = Rectangle.Empty;
		}
	}
	public class DragWidgetGlyph : BaseGlyph {
		Bitmap glyph;
		public DragWidgetGlyph(VisualizersBehavior behavior, Rectangle rect, Rectangle componentRect) : base(behavior, rect, componentRect, "*") { }
		public override void Paint(PaintEventArgs pe) {
			pe.Graphics.FillRectangle(Brushes.Black, itemBounds);
			pe.Graphics.DrawImage(MoveGlyph, itemBounds);
		}
		Bitmap MoveGlyph {
			get {
				if(glyph == null) {
					glyph = Utils.ResourceImageHelperCore.CreateBitmapFromResources("DevExpress.XtraLayout.Design.Images.Drag-Indicator.png", System.Reflection.Assembly.GetExecutingAssembly());
					glyph.MakeTransparent();
				}
				return glyph;
			}
		}
		/// <summary>
		/// The image sits three pixels in from the left when the item is wider than the image plus
		/// six pixels. It is pushed below a first image-height row only when the item is more than
		/// twice as tall as the image. Clipping against the component bounds uses the same rule as
		/// the base class.
		/// </summary>
		protected override void CalculateBounds() {
			inflateH = 2;
			inflateW = 3;
			itemBounds = ConvertToScreen(itemBounds);
			Size size = MoveGlyph.Size;
			if(itemBounds.Width > size.Width + inflateW * 2) {
				itemBounds.X += inflateW;
			}
			itemBounds.Y += itemBounds.Height > size.Height * 2 ? size.Height + inflateH : inflateH;
			itemBounds.Width = size.Width;
			itemBounds.Height = size.Height;
			componentBounds = ConvertToScreen(componentBounds);
			if(!componentBounds.Contains(itemBounds)) {
				itemBounds = Rectangle.Empty;
			}
		}
		public override Cursor GetHitTest(Point p) {
			if(itemBounds.Contains(p))
				return Cursors.SizeAll;
			return null;
		}
	}
	public class ResizeEmptyPaddingGlyph : BaseGlyph {
		public ResizeEmptyPaddingGlyph(VisualizersBehavior behavior, Rectangle rect, Rectangle componentRect) : base(behavior, rect, componentRect, "*") { }
		public static int ResizeAreaThickness { get { return 3; } }
		public override void Paint(PaintEventArgs pe) { }
		/// <summary>
		/// The given rectangle is kept as the whole resize strip and is only converted to adorner
		/// coordinates.
		/// </summary>
		protected override void CalculateBounds() {
			itemBounds = ConvertToScreen(itemBounds);
		}
		public override Cursor GetHitTest(Point p) {
			if(itemBounds.Contains(p)) {
				// Width is tested first, so a strip that is 3 by 3 pixels gets the horizontal
				// resize cursor.
				if(itemBounds.Width == ResizeAreaThickness) return Cursors.SizeWE;
				if(itemBounds.Height == ResizeAreaThickness) return Cursors.SizeNS;
			}
			return null;
		}
	}
}
