namespace fenmeLia.VeldaTia.Enums
{
    /// <summary>
    /// What a POS settlement line is stored with in the voucher type table once its ERP voucher
    /// exists.
    /// </summary>
    public enum Status
    {
        Successful = 1,
        ErpFicheCreated = 2
    }
}
