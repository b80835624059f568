namespace welriDor.Common.Models
{
    /// <summary>
    /// Compared with CurrencyKeys.CurrencyType: a row in the bank's own currency (ERP number 0)
    /// keeps the bank's rate.
    /// </summary>
    public static class CurrencySelectionType
    {
        public const int Bank = 0;
    }
}
