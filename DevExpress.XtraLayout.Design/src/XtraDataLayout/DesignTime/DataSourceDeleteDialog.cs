/*
 * Yes/No confirmation shown before deleting a binding that other controls also use. The Yes and No
 * buttons set DialogResult.Yes and DialogResult.No, and Escape closes the form when the form,
 * either button or the label has focus.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using System.Windows.Forms.Design;
using DevExpress.Utils.Design;
namespace DevExpress.XtraDataLayout.DesignTime {
	public class DataSourceDeleteDialog : DesignTimeEditorForm {
		DataLayoutDesigner ownerCore;
		private DataSourceDeleteDialog() {
			this.Visible = false;
			this.TopMost = true;
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			 FormBorderStyle = FormBorderStyle.FixedToolWindow;
			
			StartPosition = FormStartPosition.CenterScreen;
			// Maximum and minimum sizes are equal, so the form stays at a DPI-scaled 500 by 200.
			this.MaximumSize = this.ScaleHelper.ScaleSize(new Size(500, 200));
			this.MinimumSize = this.ScaleHelper.ScaleSize(new Size(500, 200));
			InitializeComponent();
		}
		public DataSourceDeleteDialog(DataLayoutDesigner owner) : this() {
			this.ownerCore = owner;
			this.labelControl1.Appearance.Image = XtraMessageBox.MessageBoxIconToIcon(MessageBoxIcon.Warning).ToBitmap();
		}
		/// <summary>
		/// Attached to both buttons and the label so that Escape closes the form while one of them
		/// has focus.
		/// </summary>
		void control_KeyDown(object sender, KeyEventArgs e) {
			if(e.KeyData == Keys.Escape)
				Close();
		}
		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);
			if (e.KeyData == Keys.Escape)
				Close();
		}
		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.btnsPanel)).BeginInit();
			this.btnsPanel.SuspendLayout();
			this.pnlBottom.SuspendLayout();
			this.pnlMainForm.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlFrame)).BeginInit();
			this.pnlFrame.SuspendLayout();
			this.SuspendLayout();
			this.btnsPanel.Controls.Add(this.simpleButton2);
			this.btnsPanel.Location = new System.Drawing.Point(100, 0);
			this.btnsPanel.Size = new System.Drawing.Size(360, 30);
			this.btnsPanel.Controls.SetChildIndex(this.closeButton, 0);
			this.btnsPanel.Controls.SetChildIndex(this.simpleButton2, 0);
			this.productLabel.Location = new System.Drawing.Point(20, 0);
			this.productLabel.Visible = false;
			this.pnlBottom.BorderThickness = 0;
			this.pnlBottom.Location = new System.Drawing.Point(0, 107);
			this.pnlBottom.Padding = new System.Windows.Forms.Padding(20, 0, 24, 24);
			this.pnlBottom.Size = new System.Drawing.Size(484, 54);
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.No;
			this.closeButton.Location = new System.Drawing.Point(270, 0);
			this.closeButton.Text = "No";
			this.closeButton.KeyDown += new KeyEventHandler(control_KeyDown);
			this.pnlMainForm.Size = new System.Drawing.Size(484, 161);
			this.pnlFrame.Controls.Add(this.labelControl1);
			this.pnlFrame.Padding = new System.Windows.Forms.Padding(32, 24, 46, 24);
			this.pnlFrame.Size = new System.Drawing.Size(484, 107);
			this.simpleButton2.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.simpleButton2.Location = new System.Drawing.Point(175, 0);
			this.simpleButton2.Name = "simpleButton2";
			this.simpleButton2.Size = new System.Drawing.Size(90, 30);
			this.simpleButton2.TabIndex = 7;
			this.simpleButton2.Text = "Yes";
			this.simpleButton2.KeyDown += new KeyEventHandler(control_KeyDown);
			this.labelControl1.Appearance.Options.UseTextOptions = true;
			this.labelControl1.Appearance.TextOptions.HAlignment = HorzAlignment.Near;
			this.labelControl1.Appearance.TextOptions.VAlignment = VertAlignment.Center;
			this.labelControl1.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
			this.labelControl1.AutoSizeMode = LabelAutoSizeMode.Vertical;
			this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.labelControl1.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.labelControl1.IndentBetweenImageAndText = 23;
			this.labelControl1.Location = new System.Drawing.Point(32, 24);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(406, 59);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "The selected binding is supported by other controls as well. Do you want to delete" +
	" it?";
			this.labelControl1.KeyDown += new KeyEventHandler(control_KeyDown);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.ClientSize = new System.Drawing.Size(484, 161);
			this.LookAndFeel.SkinName = "Visual Studio 2013 Light";
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "DataSourceDeleteDialog";
			this.Text = "Data Layout Control";
			this.Controls.SetChildIndex(this.pnlMainForm, 0);
			((System.ComponentModel.ISupportInitialize)(this.btnsPanel)).EndInit();
			this.btnsPanel.ResumeLayout(false);
			this.pnlBottom.ResumeLayout(false);
			this.pnlBottom.PerformLayout();
			this.pnlMainForm.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pnlFrame)).EndInit();
			this.pnlFrame.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#region controls
		private IContainer components;
		private SimpleButton simpleButton2;
		private LabelControl labelControl1;
		#endregion
	}
}
