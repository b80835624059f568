/*
 * Rename Items dialog that binds its controls to a RenameItemViewModel by hand. Edits to the
 * prefix box, suffix box and check box write the model's properties, and the model's overridden
 * setters call its change hooks. The model's preview and progress events update the label and
 * progress bar. The Apply button's enabled state follows LayoutNotify.CanExecuteChanged when that
 * event is raised for this model, and Apply runs the model's Apply before closing with OK.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraLayout.Helpers;

namespace DevExpress.XtraLayout.Design {
	/// <summary>
	/// The Rename items dialog over RenameItemViewModel: prefix, suffix, upper first letter, the preview of
	/// a name, and Apply while a prefix or suffix is given.
	/// </summary>
	public class RenameItemsForm : Form {
		/// <summary>
		/// The view model as its framework makes it: a change of Prefix, Suffix or UpperFirstLetter calls its
		/// On...Changed method.
		/// </summary>
		class BoundViewModel : RenameItemViewModel {
			/// <summary>
			/// Each setter stores through base first, so the hooks and event handlers read the new
			/// value.
			/// </summary>
			public BoundViewModel(LayoutControl control, IDesignerHost host) : base(control, host) { }
			public override string Prefix { get { return base.Prefix; } set { base.Prefix = value; OnPrefixChanged(); } }
			public override string Suffix { get { return base.Suffix; } set { base.Suffix = value; OnSuffixChanged(); } }
			public override bool UpperFirstLetter { get { return base.UpperFirstLetter; } set { base.UpperFirstLetter = value; OnUpperFirstLetterChanged(); } }
			public override string PreviewResult { get { return base.PreviewResult; } set { base.PreviewResult = value; PreviewChanged?.Invoke(this, EventArgs.Empty); } }
			public override int Progress { get { return base.Progress; } set { base.Progress = value; ProgressChanged?.Invoke(this, EventArgs.Empty); } }
			/// <summary>
			/// Lets the form read CanApply() as a property.
			/// </summary>
			public bool CanApplyNow { get { return CanApply(); } }
			public event EventHandler PreviewChanged, ProgressChanged;
		}
		readonly BoundViewModel viewModel;
		readonly TextBox prefixEdit = new TextBox { Name = "prefixEdit", Location = new Point(100, 12), Width = 200 };
		readonly TextBox suffixEdit = new TextBox { Name = "suffixEdit", Location = new Point(100, 40), Width = 200 };
		readonly CheckBox upperCheck = new CheckBox { Name = "upperCheck", Text = "Upper first letter", Location = new Point(100, 68), Width = 200 };
		readonly Label preview = new Label { Name = "preview", Location = new Point(100, 96), Width = 200 };
		readonly ProgressBar progress = new ProgressBar { Name = "progress", Location = new Point(12, 124), Width = 288 };
		readonly Button applyButton = new Button { Name = "applyButton", Text = "Apply", Location = new Point(144, 156) };
		/// <summary>
		/// Its Cancel result, together with CancelButton below, closes the dialog with Cancel on a
		/// click or on Escape.
		/// </summary>
		readonly Button cancelButton = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(225, 156) };

		public RenameItemsForm(LayoutControl control, IDesignerHost designerHost) {
			Text = "Rename Items";
			ClientSize = new Size(312, 190);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ShowInTaskbar = false;
			CancelButton = cancelButton;
			viewModel = new BoundViewModel(control, designerHost);
			Controls.AddRange(new Control[] { new Label { Text = "Prefix", Location = new Point(12, 15) }, prefixEdit,
				new Label { Text = "Suffix", Location = new Point(12, 43) }, suffixEdit, upperCheck, preview, progress, applyButton, cancelButton });
			// Subscribed before the final Prefix write in the constructor, so any preview or
			// progress change from that write reaches the controls.
			viewModel.PreviewChanged += (s, e) => preview.Text = viewModel.PreviewResult;
			viewModel.ProgressChanged += (s, e) => progress.Value = viewModel.Progress;
			// A static event, so the handler keeps this form reachable until Dispose unsubscribes
			// it.
			LayoutNotify.CanExecuteChanged += OnCanExecuteChanged;
			// Filled before the TextChanged handlers are attached, so this copy does not write
			// back into the model. The suffix box starts empty.
			prefixEdit.Text = viewModel.Prefix;
			upperCheck.Checked = viewModel.UpperFirstLetter;
			prefixEdit.TextChanged += (s, e) => viewModel.Prefix = prefixEdit.Text;
			suffixEdit.TextChanged += (s, e) => viewModel.Suffix = suffixEdit.Text;
			upperCheck.CheckedChanged += (s, e) => viewModel.UpperFirstLetter = upperCheck.Checked;
			applyButton.Click += (s, e) => { viewModel.Apply(); DialogResult = DialogResult.OK; };
			// Writes the prefix once more with every handler in place, so the model's prefix hook
			// runs while the controls are listening.
			viewModel.Prefix = prefixEdit.Text;
		}
		/// <summary>
		/// The event is shared by every sender, so only this dialog's own model may change the
		/// Apply button.
		/// </summary>
		void OnCanExecuteChanged(object sender, EventArgs e) {
			if(sender == viewModel) applyButton.Enabled = viewModel.CanApplyNow;
		}
		protected override void Dispose(bool disposing) {
			LayoutNotify.CanExecuteChanged -= OnCanExecuteChanged;
			base.Dispose(disposing);
		}
	}
}
