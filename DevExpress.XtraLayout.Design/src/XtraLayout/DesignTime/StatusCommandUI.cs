/*
 * Derives the bounds of a selected component for status display and keeps the IServiceProvider
 * passed to the constructor. Controls supply their Bounds directly; other components are read
 * through a TypeDescriptor property named Bounds when its type is Rectangle. A null component
 * leads to no work, and the Rectangle overload has an empty body.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DevExpress.XtraLayout.DesignTime {
	public class StatusCommandUI {
		private System.IServiceProvider serviceProvider;
		public StatusCommandUI(System.IServiceProvider provider) {
			serviceProvider = provider;
		}
		public void SetStatusInformation(Component selectedComponent) {
			if(selectedComponent != null) {
				Rectangle bounds = Rectangle.Empty;
				Control ctrl = selectedComponent as Control;
				if(ctrl != null) {
					bounds = ctrl.Bounds;
				}
				else {
					PropertyDescriptor boundProp = TypeDescriptor.GetProperties(selectedComponent)["Bounds"];
					// Without a Rectangle-typed Bounds property, the result stays Rectangle.Empty.
					if(boundProp != null && typeof(Rectangle).IsAssignableFrom(boundProp.PropertyType))
						bounds = (Rectangle)boundProp.GetValue(selectedComponent);
				}
			}
		}
		public void SetStatusInformation(Rectangle bounds) {
		}
		public void SetStatusInformation(Component selectedComponent, Point location) {
			if(selectedComponent != null) {
				Rectangle bounds = Rectangle.Empty;
				Control ctrl = selectedComponent as Control;
				if(ctrl != null) {
					bounds = ctrl.Bounds;
				}
				else {
					PropertyDescriptor boundProp = TypeDescriptor.GetProperties(selectedComponent)["Bounds"];
					if(boundProp != null && typeof(Rectangle).IsAssignableFrom(boundProp.PropertyType))
						bounds = (Rectangle)boundProp.GetValue(selectedComponent);
				}
				// Point.Empty stands for no location, so (0,0) can't override the position; for
				// example, location (5,7) turns bounds (1,2,30,40) into (5,7,30,40) and keeps the
				// size.
				if(location != Point.Empty) {
					bounds.X = location.X;
					bounds.Y = location.Y;
				}
			}
		}
	}
}
