namespace welriDor.Common.Models.Enums
{
    /// <summary>
    /// The detail under which a cheque voucher is kept in WELRIDOR_VOUCHERNUMBERMAP: 1 for a
    /// credit (received) cheque, 2 for a debit (own) one.
    /// </summary>
    public enum TransactionLCDocumentType
    {
        ChequeOpn = 1,
        ChequeClsd = 2
    }
}
