// Stand-in for the DevExpress.XtraEditors.ComboBoxEdit control, built over a WinForms ComboBox: own code
// written from the callers. EditValue is the chosen item (or typed text), SelectedIndex its place in Items.
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// This stub draws only the WinForms combo box and never shows the buttons in
    /// Properties.Buttons, unlike DevExpress, whose ComboBoxEdit is a ButtonEdit that displays
    /// them.
    /// </summary>
    public class ComboBoxEdit : BaseEdit
    {
        readonly ComboBox combo = new ComboBox { Dock = DockStyle.Fill };

        public ComboBoxEdit()
        {
            Properties.Items.Changed = UpdateDisplay;
            combo.SelectedIndexChanged += (s, e) => { if (combo.SelectedIndex >= 0) SetValueFromDisplay(Properties.Items[combo.SelectedIndex]); };
            combo.TextUpdate += (s, e) => SetValueFromDisplay(combo.Text);
            Controls.Add(combo);
        }

        public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();

        public int SelectedIndex
        {
            get => Properties.Items.IndexOf(EditValue);
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);
            UpdateDisplay();
        }

        protected override void UpdateDisplay()
        {
            combo.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            combo.Items.Clear();
            foreach (var item in Properties.Items) combo.Items.Add(item);
            combo.SelectedIndex = SelectedIndex;
            if (combo.DropDownStyle == ComboBoxStyle.DropDown) combo.Text = EditValue?.ToString() ?? "";
        }
    }
}
