/*
 * Carries the voucher type chosen in a Windows Forms dialog together with the DialogResult the
 * dialog closed with.
 */
using welriDor.Common.Models.Enums;
using System.Windows.Forms;

namespace welriDor.Common.Models;

public class ChangeSlipTypeViewModel
{
    public TransactionVoucherType SlipType { get; set; }

    public DialogResult DialogResult { get; set; }
}
