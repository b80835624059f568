/*
 * Renames every layout item that holds a control in a LayoutControl to Prefix + control site name
 * + Suffix, inside one designer transaction. Changing Prefix, Suffix or UpperFirstLetter
 * recomputes PreviewResult from the sample name "textEdit". Progress is updated during Apply and
 * is set to 100 when it finishes.
 */
namespace DevExpress.XtraLayout.Design {
	using System;
	using System.ComponentModel.Design;
	using DevExpress.Utils.Design;
	using DevExpress.XtraLayout.Helpers;
	using DevExpress.XtraLayout.DesignTime;
	using DevExpress.Utils;

	public class RenameItemViewModel {
		const string PreviewControlName = "textEdit";
		IDesignerHost designerHost;
		LayoutControl layoutControl;

		public RenameItemViewModel(LayoutControl control, IDesignerHost designerHost) {
			this.designerHost = designerHost;
			this.layoutControl = control;
			Prefix = "lci";
			UpperFirstLetter = true;
		}

		/// <summary>
		/// With the defaults, Prefix "lci", a null Suffix and a control named "textEdit", this
		/// gives "lciTextEdit", because string.Format writes a null argument as empty.
		/// </summary>
		string GetLayoutItemName(string name) {
			return string.Format("{0}{1}{2}", Prefix, UpperIfNeed(name, UpperFirstLetter), Suffix);
		}

		static string UpperIfNeed(string str, bool upperFirstLetter) {
			if(!upperFirstLetter) return str;
			return char.ToUpper(str[0]) + str.Substring(1);
		}
		/// <summary>
		/// Renaming needs at least one non-blank affix, otherwise each item would simply take its
		/// control's name.
		/// </summary>
		protected bool CanApply() {
			return !string.IsNullOrWhiteSpace(Prefix) || !string.IsNullOrWhiteSpace(Suffix);
		}
		protected void OnPrefixChanged() {
			LayoutNotify.RaiseCanExecuteChanged(this, () => Apply());
			PreviewResult = GetLayoutItemName(PreviewControlName);
		}
		protected void OnSuffixChanged() {
			LayoutNotify.RaiseCanExecuteChanged(this, () => Apply());
			PreviewResult = GetLayoutItemName(PreviewControlName);
		}
		protected void OnUpperFirstLetterChanged() {
			PreviewResult = GetLayoutItemName(PreviewControlName);
		}
		public virtual string Prefix { get; set; }
		public virtual string PreviewResult { get; set; }
		public virtual int Progress { get; set; }
		public virtual string Suffix { get; set; }
		public virtual bool UpperFirstLetter { get; set; }

		public void Apply() {
			// Transition creation on the designer stays locked for the whole batch and is released
			// in the finally block.
			var designer = designerHost.GetDesigner(layoutControl) as LayoutControlDesigner;
			if(designer != null) designer.LockTransitionCreate = true;
			using(var transaction = EditorContextHelper.CreateTransaction(designerHost, "Rename Layout Items")) {
				try {
					var flatter = new FlatItemsList();
					var items = flatter.GetItemsList(layoutControl.Root);
					for(int i = 0; i < items.Count; i++) {
						var item = items[i] as LayoutControlItem;
						if(item != null && item.Control != null) {
							item.Site.Name = GetLayoutItemName(item.Control.Site.Name);
							// Progress comes from the item index before it is renamed, so the item
							// at index 2 of 8 reports 25; the finally block then sets it to 100.
							Progress = (int)Math.Round((double)i / items.Count * 100);
						}
					}
				}
				catch {
					transaction.Cancel();
				}
				finally {
					if(transaction != null) transaction.Commit();
					Progress = 100;
					if(designer != null) designer.LockTransitionCreate = false;
				}
			}
		}

	}
}
