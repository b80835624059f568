namespace fenmeLia.VeldaTia.Enums
{
    /// <summary>
    /// The ERP form a saved voucher opens in, numbered as TransactionVoucherType numbers the
    /// voucher types.
    /// </summary>
    public enum ErpVoucherType
    {
        GelenHavale = 1,
        Virman = 2,
        Papara = 3,
        CheckAndBill = 4,
        CreditCardTransaction = 6,
        KrediKartBorc = 8,
        OtomatikHesaba = 10,
        Pos = 11
    }
}
