// Stand-in for the ERP's COM API NetOpenX50 (see Kernel.cs): FisAna, a journal voucher, and FisAnaDetay, its
// lines. kayitYeni takes the next FISNO of TBLMUHFIS and writes each line there, SIRA 1, 2, ... in the order
// the lines were made; BA is "1" for a credit line and "2" for a debit line, as the plug-in reads it
// (GetSavedPerDiemColumnsById).
using System;
using System.Collections.Generic;

namespace NetOpenX50
{
    public enum TFisType { ftMahsup }

    public enum TFisAnaDetayType { adtBorc, adtAlacak }

    public class FisAna
    {
        private readonly Sirket _sirket;
        private readonly List<FisAnaDetay> _detaylar = new List<FisAnaDetay>();

        internal FisAna(Sirket sirket)
        {
            _sirket = sirket;
        }

        public bool TransactSupport { get; set; }
        public int AyKodu { get; set; }
        public int YilKodu { get; set; }
        public TFisType FisTip { get; set; }
        public string ACIK1 { get; set; }
        public string ACIK2 { get; set; }
        public DateTime Tarih { get; set; }
        public string Fisno { get; private set; }

        public FisAnaDetay detayYeni()
        {
            var detay = new FisAnaDetay();
            _detaylar.Add(detay);
            return detay;
        }

        public int detaySayisi() => _detaylar.Count;

        public FisAnaDetay detayOku(int index) => _detaylar[index];

        public void kayitYeni()
        {
            Fisno = _sirket.NextNumber("TBLMUHFIS", "FISNO");
            for (int i = 0; i < _detaylar.Count; i++)
            {
                var d = _detaylar[i];
                _sirket.Execute("INSERT INTO TBLMUHFIS (FISNO, SIRA, AY_KODU, TARIH, KAYITTARIHI, HES_KOD, BA, TUTAR, DOVIZTIP, DOVIZTUT, ACIKLAMA, ACIKLAMA2, REF_KOD, PROJE_KODU) " +
                    "VALUES (@p0, @p1, @p2, @p3, GETDATE(), @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
                    Fisno, i + 1, AyKodu, Tarih, d.HesapKodu, d.BorcAlacak == TFisAnaDetayType.adtAlacak ? "1" : "2", d.Tutar,
                    d.DovizTipi, d.DovizTut, d.Aciklama, d.Aciklama2, d.RefKodu, d.ProjeKodu);
            }
        }
    }

    public class FisAnaDetay
    {
        public TFisAnaDetayType BorcAlacak { get; set; }
        public string HesapKodu { get; set; }
        public double Tutar { get; set; }
        public bool Dovizli { get; set; }
        public int DovizTipi { get; set; }
        public double DovizTut { get; set; }
        public string Aciklama { get; set; }
        public string Aciklama2 { get; set; }
        public string RefKodu { get; set; }
        public string ProjeKodu { get; set; }
        public DateTime EvrakTarihi { get; set; }
    }
}
