namespace fenmeLia.Models
{
    /// <summary>
    /// An ERP voucher number as stored and as dbo.TRK shows it, with its description.
    /// </summary>
    public class FicheModel
    {
        public string ErpFicheNo { get; set; }
        public string TRK_ErpFicheNo { get; set; }
        public string GeneralExplanation { get; set; }
    }
}
