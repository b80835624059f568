namespace fenmeLia.Models
{
    /// <summary>
    /// An ERP customer card (TBLCASABIT) with one of its bank accounts.
    /// </summary>
    public class CariSabitDetail
    {
        public string CariKod { get; set; }
        public string VergiNumarasi { get; set; }
        public string CariIsim { get; set; }
        public string TcKimlikNo { get; set; }
        public string IbanNo { get; set; }
        public string BankaHesNo { get; set; }
        public string DovizliMi { get; set; }
        public int DovizTipi { get; set; }
    }
}
