namespace fenmeLia.Models
{
    /// <summary>
    /// An ERP bank account card (TBLBNKHESSABIT).
    /// </summary>
    public class BnkHesSabitDetail
    {
        public string NetHesKodu { get; set; }
        public string IbanNo { get; set; }
        public string BankaHesNo { get; set; }
        public string TcmbBankaKodu { get; set; }
        public string Aciklama { get; set; }
        public int DovizTipi { get; set; }
    }
}
