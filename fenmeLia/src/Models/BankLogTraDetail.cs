/*
 * A plain property bag with no logic of its own: it does no checking or conversion, and other code
 * fills and reads it.
 */
namespace fenmeLia.Models
{
    /// <summary>
    /// A transfer of the ERP's bank log (TBLBNKLOGTRA).
    /// </summary>
    public class BankLogTraDetail
    {
        public string KarsiHesKod { get; set; }
        public string BA { get; set; }
        public string PlasiyerKodu { get; set; }
        public string MuhRefKod { get; set; }
        public string ProjeKodu { get; set; }
        public string DekontNo { get; set; }
        public string KarsiAciklama { get; set; }
        public string YevAciklama { get; set; }
        public string CariRaporKodu2 { get; set; }
        /// <summary>
        /// Holds a DorlevelTransferType number: 0 cari, 1 havale/EFT, 2 virman.
        /// </summary>
        public int IslemTipi { get; set; }
        public int DovizTipi { get; set; }
        public int KARSIDOVIZTIPI { get; set; }
        public double Tutar { get; set; }
        public double KARSIDOVIZTUTAR { get; set; }
        public double DOVIZTUTAR { get; set; }
    }
}
