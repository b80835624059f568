/*
 * Holds the ERP fiche number and posting codes tied to one POS transaction by PosTransactionId,
 * mirroring the ERP and accounting code fields of BankPosTransaction under Pascal-case names.
 */
namespace welriDor.Common.Models;

public class BankPosFisBilgisi
{
    public string ErpFicheNo { get; set; }

    public string PosTransactionId { get; set; }

    public string TransactionResult { get; set; }

    public string ErpBankCode { get; set; }

    public string ErpBankCodeForPos { get; set; }

    public string ErpCustomerCode { get; set; }

    public string AccountingCode { get; set; }

    public string ReceiptSerialNo { get; set; }

    public string ProjectCode { get; set; }

    public string PlasiyerCode { get; set; }

    public string AccountingReferenceCode { get; set; }

    public string OhpCode { get; set; }

    public string Workplace { get; set; }

    public string Department { get; set; }

    public string AuthCode { get; set; }

    /// <summary>
    /// An int whose values are not interpreted in this class; it is 0 until set.
    /// </summary>
    public int VoucherTransferType { get; set; }
}
