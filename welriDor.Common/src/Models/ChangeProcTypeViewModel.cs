/*
 * Carries the process type chosen in a Windows Forms dialog together with the DialogResult the
 * dialog closed with.
 */
using System.Windows.Forms;

namespace welriDor.Common.Models;

public class ChangeProcTypeViewModel
{
    public int ProcTypeId { get; set; }

    public string ProcTypeName { get; set; }

    public DialogResult DialogResult { get; set; }
}
