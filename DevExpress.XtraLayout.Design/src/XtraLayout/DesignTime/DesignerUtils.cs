/*
 * Holds shared design-time metrics: a lazily cached minimum drag size, plus handle size and
 * overlap values.
 */
using System;
using System.CodeDom;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using IServiceProvider = System.IServiceProvider;
using System.ComponentModel.Design;

namespace DevExpress.XtraLayout.DesignTime {
	internal static class DesignerUtils {
		public static Size MinDragSize {
			get {
				// Size.Empty marks the cache as not yet computed, and each dimension takes the
				// larger system value; for example, DragSize 4x4 and DoubleClickSize 6x2 give 6x4.
				if(minDragSize == Size.Empty) {
					Size dragSize = SystemInformation.DragSize;
					Size doubleClickSize = SystemInformation.DoubleClickSize;
					minDragSize.Width = Math.Max(dragSize.Width, doubleClickSize.Width);
					minDragSize.Height = Math.Max(dragSize.Height, doubleClickSize.Height);
				}
				return minDragSize;
			}
		}

		public static int HANDLEOVERLAP = 3;
		public static int HANDLESIZE = 6;

		static Size minDragSize;
	}
}
