// Stand-in for the ERP's COM API NetOpenX50 (see Kernel.cs): Kasa, a cash-box document. Islem(tkBankaHareket)
// writes it into TBLKASA, its bank account movement into TBLBNKHESTRA (HARTURU 4, BELGENO the Fisno, the side
// opposite to the cash box's IO) and its log line into TBLBNKLOGTRA (REFERANSNO the Fisno, as the plug-in
// reads a voucher's number back), and the journal text of that movement into TBLMUHFIS (SIRA 1) and TBLMUHAGEC,
// all under one ENTEGREFKEY.
using System;

namespace NetOpenX50
{
    public enum TKasaIslem { tkBankaHareket }

    public class Kasa
    {
        private readonly Sirket _sirket;

        internal Kasa(Sirket sirket)
        {
            _sirket = sirket;
        }

        public string KsMas_Kod { get; set; }
        public string IO { get; set; }
        public string Tip { get; set; }
        public string Kod { get; set; }
        public string Fisno { get; set; }
        public DateTime Tarih { get; set; }
        public DateTime BankaEfektifTarih { get; set; }
        public double Tutar { get; set; }
        public short DovizTipi { get; set; }
        public double DovizTut { get; set; }
        public double Kur { get; set; }
        public string Plasiyer_Kodu { get; set; }
        public string Proje_Kodu { get; set; }
        public string ReferansKodu { get; set; }
        public string Aciklama { get; set; }
        public string BankaAciklama { get; set; }
        public string BankaYevmiyeAciklama { get; set; }
        public string Entegrefkey { get; private set; }

        public void Islem(TKasaIslem islem)
        {
            Entegrefkey = Sirket.NewEntegrefkey();
            _sirket.Execute("INSERT INTO TBLKASA (ENTEGREFKEY, KSMAS_KOD, FISNO, IO, TIP, KOD, TARIH, ZAMAN, TUTAR, PLASIYER_KODU, PROJE_KODU, REFKOD, ACIKLAMA) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, GETDATE(), @p7, @p8, @p9, @p10, @p11)",
                Entegrefkey, KsMas_Kod, Fisno, IO, Tip, Kod, Tarih, Tutar, Plasiyer_Kodu, Proje_Kodu, ReferansKodu, Aciklama);
            _sirket.BankMovement(Entegrefkey, Kod, IO == "G" ? "A" : "B", Tutar, DovizTipi, DovizTut, Tarih, Fisno, BankaAciklama, 4);
            _sirket.BankLog(Entegrefkey, Fisno, Kod, IO == "G" ? "A" : "B", Tarih, Tutar, DovizTipi, DovizTut, BankaAciklama);
            _sirket.Execute("INSERT INTO TBLMUHFIS (ENTEGREFKEY, SIRA, KAYITTARIHI, ACIKLAMA) VALUES (@p0, 1, GETDATE(), @p1)",
                Entegrefkey, BankaYevmiyeAciklama);
            _sirket.Execute("INSERT INTO TBLMUHAGEC (ENTEGREFKEY, TUTAR, ACIKLAMA) VALUES (@p0, @p1, @p2)", Entegrefkey, Tutar, BankaYevmiyeAciklama);
        }
    }
}
