/*
 * Names one bank process type and links it to a voucher type stored as a plain int.
 */
namespace welriDor.Common.Models;

public class BankProcType
{
    public int ProcessTypeId { get; set; }

    public string ProcessTypeName { get; set; }

    public int TransactionVoucherType { get; set; }
}
