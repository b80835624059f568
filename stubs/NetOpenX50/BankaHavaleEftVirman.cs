// Stand-in for the ERP's COM API NetOpenX50 (see Kernel.cs): BankaHavaleEftVirman, a bank transfer document
// (customer transfer, bank transfer, virman). EvrakKaydet writes the document (BankaLogTra) into TBLBNKLOGTRA
// under the next REFERANSNO, with ISLEMTIPI the transfer type's number (0, 1, 2 as the plug-in's payment list
// reads them), and its bank account movement into TBLBNKHESTRA with the same ENTEGREFKEY and DekontNo as
// BELGENO; a bank transfer or virman also moves the counter bank account, on the other side.
using System;
using System.Collections.Generic;
using SqlServerStandIn;

namespace NetOpenX50
{
    public enum TBankaHavaleEftTip { tbCariHvl, tbBankaHvl, tbVirman }

    public enum TOkumaTipi { otAc, otIlk }

    public class BankaHavaleEftVirman
    {
        private readonly Sirket _sirket;
        private readonly TBankaHavaleEftTip _tip;
        private readonly string _ba;
        private readonly string _netHesKodu;
        private BankaLogTra _evrak;
        private readonly List<BankaLogTra> _okunan = new List<BankaLogTra>();

        internal BankaHavaleEftVirman(Sirket sirket, TBankaHavaleEftTip tip, int cB, string netHesKodu)
        {
            _sirket = sirket;
            _tip = tip;
            _ba = cB == 1 ? "A" : "B";
            _netHesKodu = netHesKodu;
        }

        public BankaLogTra EvrakYeni() => _evrak = new BankaLogTra { NetHesKodu = _netHesKodu };

        public void EvrakKaydet()
        {
            var e = _evrak;
            e.Entegrefkey = Sirket.NewEntegrefkey();
            _sirket.Execute("INSERT INTO TBLBNKLOGTRA (ENTEGREFKEY, REFERANSNO, ISLEMTIPI, BA, NETHESKODU, KARSIHESKOD, BNKOPTARIH, EFFEKTIFTARIH, " +
                "TUTAR, DOVIZTIPI, DOVIZTUTAR, KARSIDOVIZTIPI, KARSIDOVIZTUTAR, ACIKLAMA, YEVACIKLAMA, KARSIACIKLAMA, PROJEKODU, MUHREFKOD, " +
                "PLASIYERKODU, DEKONTNO, YEDEK1, KARSIIBANNO, KARSISUBEKODU, KARSIBANKAKODU, KARSIBANKAHESNO) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20, @p21, @p22, @p23, @p24)",
                e.Entegrefkey, _sirket.NextNumber("TBLBNKLOGTRA", "REFERANSNO"), (int)_tip, _ba, e.NetHesKodu, e.KarsiHesKod, e.BnkOpTarih, e.EffektifTarih,
                e.Tutar, e.DovizTipi, e.DovizTutar, e.KarsiDovizTipi, e.KarsiDovizTutar, e.Aciklama, e.YevAciklama, e.KarsiAciklama, e.ProjeKodu, e.MuhRefKod,
                e.PlasiyerKodu, e.DekontNo, e.Yedek1, e.KarsiIbanNo, e.KarsiSubeKodu, e.KarsiBankaKodu, e.KarsiBankaHesNo);
            _sirket.BankMovement(e.Entegrefkey, e.NetHesKodu, _ba, e.Tutar, e.DovizTipi, e.DovizTutar, e.BnkOpTarih, e.DekontNo, e.Aciklama, 2);
            if (_tip != TBankaHavaleEftTip.tbCariHvl)
                _sirket.BankMovement(e.Entegrefkey, e.KarsiHesKod, _ba == "B" ? "A" : "B", e.Tutar, e.KarsiDovizTipi, e.KarsiDovizTutar, e.BnkOpTarih,
                    e.DekontNo, e.KarsiAciklama, 2);
        }

        /// <summary>otAc reads the documents of TBLBNKLOGTRA that the filter (a WHERE condition) selects; otIlk
        /// makes the first of them the OkunanKayit. False when there is none.</summary>
        public bool kayitOku(TOkumaTipi tip, string filter)
        {
            if (tip == TOkumaTipi.otAc)
            {
                _okunan.Clear();
                using (var conn = new SqlConnection(_sirket.Connection))
                using (var reader = Sirket.Command(conn, "SELECT ENTEGREFKEY, KARSIIBANNO FROM TBLBNKLOGTRA WHERE " + filter, new object[0]).ExecuteReader())
                    while (reader.Read())
                        _okunan.Add(new BankaLogTra { Entegrefkey = reader["ENTEGREFKEY"].ToString(), KarsiIbanNo = reader["KARSIIBANNO"] as string });
                return _okunan.Count > 0;
            }
            OkunanKayit = _okunan.Count > 0 ? _okunan[0] : null;
            return OkunanKayit != null;
        }

        public BankaLogTra OkunanKayit { get; private set; }

        /// <summary>Writes the read document's changes back.</summary>
        public void kayitDuzelt() =>
            _sirket.Execute("UPDATE TBLBNKLOGTRA SET KARSIIBANNO = @p0 WHERE ENTEGREFKEY = @p1", OkunanKayit.KarsiIbanNo, OkunanKayit.Entegrefkey);
    }

    /// <summary>A bank transfer document.</summary>
    public class BankaLogTra
    {
        public DateTime EffektifTarih { get; set; }
        public DateTime BnkOpTarih { get; set; }
        public string NetHesKodu { get; set; }
        public string KarsiHesKod { get; set; }
        public double Tutar { get; set; }
        public int DovizTipi { get; set; }
        public double DovizTutar { get; set; }
        public int KarsiDovizTipi { get; set; }
        public double KarsiDovizTutar { get; set; }
        public string Aciklama { get; set; }
        public string YevAciklama { get; set; }
        public string KarsiAciklama { get; set; }
        public string ProjeKodu { get; set; }
        public string MuhRefKod { get; set; }
        public string PlasiyerKodu { get; set; }
        public string DekontNo { get; set; }
        public string Yedek1 { get; set; }
        public string KarsiIbanNo { get; set; }
        public string KarsiSubeKodu { get; set; }
        public string KarsiBankaKodu { get; set; }
        public string KarsiBankaHesNo { get; set; }
        public string Entegrefkey { get; internal set; }
    }
}
