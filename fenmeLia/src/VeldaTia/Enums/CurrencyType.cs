/*
 * Maps currency codes to the ERP's numbers, so an int currency column casts straight to a code.
 * The numbering has gaps, such as 32–35 and 45–46, and a cast from a missing number gives a value
 * with no name.
 */
namespace fenmeLia.VeldaTia.Enums
{
    /// <summary>
    /// Currency codes and the ERP's currency numbers, as Constant.DorlevelCurrencyTypes numbers them.
    /// </summary>
    public enum CurrencyType
    {
        TL = 0,
        USD = 1,
        CAD = 2,
        SDR = 3,
        ATS = 4,
        BEF = 5,
        DKK = 6,
        DEM = 7,
        FRF = 8,
        NLG = 9,
        IEP = 10,
        SEK = 11,
        CHF = 12,
        ITL = 13,
        LUF = 14,
        NOK = 15,
        JPY = 16,
        SAR = 17,
        KWD = 18,
        AUD = 19,
        EUR = 20,
        GBP = 21,
        FIM = 22,
        ESP = 23,
        PTE = 24,
        IRR = 25,
        GRD = 26,
        FYP = 27,
        JOD = 28,
        BGN = 29,
        RON = 30,
        ILS = 31,
        RUB = 36,
        CNY = 37,
        PKR = 38,
        QAR = 39,
        /// <summary>
        /// TRY sits out of order at 53, so it and TL (0) are separate values.
        /// </summary>
        TRY = 53,
        KRW = 40,
        AZN = 41,
        UAH = 42,
        BYN = 43,
        AED = 44,
        PLN = 47
    }
}
