using welriDor.Common.Models;

namespace fenmeLia.Models
{
    /// <summary>
    /// A grid row of the account summary: the common row plus the ERP's own codes for it.
    /// </summary>
    public class DorlevelAccountSummaryData : AccountSummaryData
    {
        public string NetHesCode { get; set; }
        public string NetBankCode { get; set; }
        public string ErpFicheNoNew { get; set; }
        public string PlasiyerCode { get; set; }
        public string MuhRefCode { get; set; }
        public string DekontSeriNo { get; set; }
        public string CurrentReportCode { get; set; }
        public string CurrentReportCode2 { get; set; }
        public string YevmiyeAciklama { get; set; }
        public string CariBankaAciklama { get; set; }
        public bool OppositeCurrencyCanChange { get; set; }
    }
}
