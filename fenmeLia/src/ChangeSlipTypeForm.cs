/*
 * Shows a small modal dialog for picking one voucher type from a fixed list of eight and returns
 * the choice together with the button that closed it. Show builds the form with the caller's type
 * preselected, runs it modally, then maps the combo box's selected index back into SlipTypes. The
 * form is disposed before Show returns.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NAF.Plugin.UI;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;

namespace fenmeLia
{
    /// <summary>
    /// Asks which voucher type the selected statement lines take: the type is picked from the list
    /// (the one the caller names comes preselected), "Evet" confirms and "Hayır" cancels.
    /// </summary>
    public class ChangeSlipTypeForm : LogoBaseForm
    {
        /// <summary>
        /// The order matters: the combo items are added in this order, and Show turns the selected
        /// index straight back into an entry of this array.
        /// </summary>
        private static readonly TransactionVoucherType[] SlipTypes =
        {
            TransactionVoucherType.HavaleEft, TransactionVoucherType.Transfer, TransactionVoucherType.Other, TransactionVoucherType.Check,
            TransactionVoucherType.Bill, TransactionVoucherType.CreditCard, TransactionVoucherType.SafeDeposit, TransactionVoucherType.PerDiem
        };

        private readonly ComboBox slipTypeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 260 };

        private ChangeSlipTypeForm(TransactionVoucherType voucherType)
        {
            FormCaption = "Fiş Türü Değiştir";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(284, 80);
            // Each item is the type's description text, so the combo holds strings and not the
            // enum values.
            slipTypeComboBox.Items.AddRange(SlipTypes.Select(s => (object)s.GetDescription()).ToArray());
            // A type not in the list gives IndexOf -1, which Math.Max raises to 0, so such a type
            // opens with HavaleEft chosen.
            slipTypeComboBox.SelectedIndex = Math.Max(0, Array.IndexOf(SlipTypes, voucherType));
            var yesButton = new Button { Text = "Evet", DialogResult = DialogResult.Yes, Location = new Point(116, 45) };
            var noButton = new Button { Text = "Hayır", DialogResult = DialogResult.No, Location = new Point(197, 45) };
            Controls.AddRange(new Control[] { slipTypeComboBox, yesButton, noButton });
            // Enter presses Evet and Esc presses Hayır, so ShowDialog returns Yes or No; closing
            // the window by its frame gives Cancel instead.
            AcceptButton = yesButton;
            CancelButton = noButton;
        }

        public static ChangeSlipTypeViewModel Show(TransactionVoucherType voucherType)
        {
            using (var form = new ChangeSlipTypeForm(voucherType))
            {
                var result = form.ShowDialog();
                // SlipType is filled whatever the result, so callers must check DialogResult
                // before they use it.
                return new ChangeSlipTypeViewModel { DialogResult = result, SlipType = SlipTypes[form.slipTypeComboBox.SelectedIndex] };
            }
        }
    }
}
