namespace fenmeLia.Models
{
    /// <summary>
    /// The columns of a saved journal voucher (TBLMUHFIS).
    /// </summary>
    public class PerDiemModel
    {
        public string ProjectCode { get; set; }
        public string RefCode { get; set; }
        public string AccountingCode { get; set; }
        public string BankAccountingCode { get; set; }
        public int CurrencyType { get; set; }
        public double Total { get; set; }
        public double CurrencyTotal { get; set; }
    }
}
