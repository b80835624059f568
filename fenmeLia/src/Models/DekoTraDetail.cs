/*
 * A plain property bag for one receipt line, with no logic. DekontNo and SiraNo are ints while
 * FisNo is a string, so code that compares them must convert.
 */
namespace fenmeLia.Models
{
    /// <summary>
    /// A receipt line of the ERP (TBLDEKOTRA).
    /// </summary>
    public class DekoTraDetail
    {
        public string SeriNo { get; set; }
        public string FisNo { get; set; }
        public string EntegrefKey { get; set; }
        public string CM { get; set; }
        public string Kod { get; set; }
        public string ProjeKodu { get; set; }
        public string PlasiyerKodu { get; set; }
        public string MuhRefKodu { get; set; }
        public string ACIKLAMA1 { get; set; }
        public string ACIKLAMA2 { get; set; }
        public string CariRaporKodu { get; set; }
        public string CariRaporKodu2 { get; set; }
        public int DekontNo { get; set; }
        public int SiraNo { get; set; }
        /// <summary>
        /// An int, so it can be cast to CurrencyType, where 0 is TL.
        /// </summary>
        public int DOVTIP { get; set; }
        public double DOVTUT { get; set; }
        public double TUTAR { get; set; }
    }
}
