/*
 * A plain property bag with no logic. It keeps three separate description texts, with a local
 * amount in TUTAR and a currency amount in DOVIZTUTAR.
 */
namespace fenmeLia.Models
{
    /// <summary>
    /// A cash-box bank movement of the ERP (TBLKASA).
    /// </summary>
    public class KasaFisModel
    {
        public string KSMAS_KOD { get; set; }
        public string KOD { get; set; }
        public string PLASIYER_KODU { get; set; }
        public string PROJE_KODU { get; set; }
        public string REFKOD { get; set; }
        public string BankaCariAciklama { get; set; }
        public string YevmiyeAciklama { get; set; }
        public string GenelAciklama { get; set; }
        public int DOVIZTIPI { get; set; }
        public double TUTAR { get; set; }
        public double DOVIZTUTAR { get; set; }
    }
}
