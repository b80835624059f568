namespace fenmeLia.Models
{
    /// <summary>
    /// A transfer to look for in the ERP: its date, amount and currency.
    /// </summary>
    public class DorlevelTransferModel
    {
        public string Date { get; set; }
        public double Amount { get; set; }
        public int Curr { get; set; }
    }
}
