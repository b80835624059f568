namespace welriDor.Common.Models.Enums
{
    /// <summary>
    /// The detail under which a note voucher is kept in WELRIDOR_VOUCHERNUMBERMAP: 3 for a credit
    /// (received) note, 4 for a debit (own) one.
    /// </summary>
    public enum TransactionEUCDocumentType
    {
        PnoteOpn = 3,
        PnoteClsd = 4
    }
}
