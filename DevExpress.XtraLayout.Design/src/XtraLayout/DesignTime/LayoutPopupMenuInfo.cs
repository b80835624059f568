/*
 * Tracks whether a popup menu is open. Assigning a menu marks it active and subscribes to its
 * CloseUp event, whose handler clears the flag and resets the menu to null, which unsubscribes the
 * handler.
 */
using System;
using DevExpress.Utils;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraLayout.DesignTime {

	public class LayoutPopupMenuInfo {
		public bool IsPopupActive { get { return isPopupActive; } }
		public DXPopupMenu PopupMenu {
			get { return popupMenu; }
			set {
				// Assigning null directly unhooks the old menu but leaves IsPopupActive unchanged;
				// only CloseUp clears it.
				if(popupMenu == value) return;
				if(popupMenu != null) {
					popupMenu.CloseUp -= new EventHandler(PopupMenu_CloseUp);
				}
				if(value != null) {
					isPopupActive = true;
					value.CloseUp += new EventHandler(PopupMenu_CloseUp);
				}
				popupMenu = value;
			}
		}
		private void PopupMenu_CloseUp(object sender, EventArgs e) {
			isPopupActive = false;
			PopupMenu = null;
		}
		bool isPopupActive;
		DevExpress.Utils.Menu.DXPopupMenu popupMenu;
	}

}
