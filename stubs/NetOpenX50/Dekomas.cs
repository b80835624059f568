// Stand-in for the ERP's COM API NetOpenX50 (see Kernel.cs): Dekomas, a voucher (dekont) of lines. Tamamla
// writes each line into TBLDEKOTRA under the voucher's series and number, and each bank line (dekBanka) also
// as a bank account movement in TBLBNKHESTRA and its log line in TBLBNKLOGTRA that share its ENTEGREFKEY, with
// the voucher's series and number as BELGENO and REFERANSNO (the plug-in reads a card voucher's number there).
using System;
using System.Collections.Generic;

namespace NetOpenX50
{
    /// <summary>The kind of account a line posts to; 0 is a customer line (the POS voucher passes 0 for "C").</summary>
    public enum TDekontTip { dekCari, dekBanka, dekMuhasebe }

    public class Dekomas
    {
        private readonly Sirket _sirket;
        private readonly List<Dekont> _lines = new List<Dekont>();
        private string _seri;
        private int _numara;

        internal Dekomas(Sirket sirket)
        {
            _sirket = sirket;
        }

        /// <summary>Takes the next number of the series from TBLDEKOTRA.</summary>
        public void YeniNumaraAl(string seri)
        {
            _seri = seri;
            _numara = Convert.ToInt32(_sirket.Scalar("SELECT ISNULL(MAX(DEKONT_NO), 0) FROM TBLDEKOTRA WHERE SERI_NO = @p0", seri)) + 1;
        }

        public Dekont KalemEkle(TDekontTip tip)
        {
            var line = new Dekont { Tip = tip, Seri_No = _seri, Dekont_No = _numara };
            _lines.Add(line);
            return line;
        }

        /// <summary>Saves the voucher.</summary>
        public void Tamamla()
        {
            for (int i = 0; i < _lines.Count; i++)
            {
                var d = _lines[i];
                string key = Sirket.NewEntegrefkey(), belgeNo = _seri + _numara;
                _sirket.Execute("INSERT INTO TBLDEKOTRA (SERI_NO, DEKONT_NO, SIRA_NO, FISNO, ENTEGREFKEY, C_M, KOD, PROJE_KODU, PLASIYER, REFERANS, " +
                    "ACIKLAMA1, ACIKLAMA2, DOVTIP, DOVTUT, TUTAR, CRAPKOD, RAPOR_KODU2) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14, @p15, @p16)",
                    _seri, _numara, i + 1, belgeNo, key, d.C_M, d.Kod, d.Proje_Kodu, d.Plasiyer, d.Referans,
                    d.Aciklama1, d.Aciklama2, d.DOVTIP, d.DOVTUT, d.Tutar, d.CRapKod, d.Rapor_Kodu2);
                if (d.Tip == TDekontTip.dekBanka)
                {
                    _sirket.BankMovement(key, d.Kod, d.B_A, d.Tutar, d.DOVTIP, d.DOVTUT, d.Tarih, belgeNo, d.Aciklama1, null);
                    _sirket.BankLog(key, belgeNo, d.Kod, d.B_A, d.Tarih, d.Tutar, d.DOVTIP, d.DOVTUT, d.Aciklama1);
                }
            }
        }
    }

    /// <summary>A line of a voucher.</summary>
    public class Dekont
    {
        internal TDekontTip Tip;

        public string Kod { get; set; }
        public string C_M { get; set; }
        public string B_A { get; set; }
        public int ValorGun { get; set; }
        public DateTime ValorTrh { get; set; }
        public DateTime Tarih { get; set; }
        public double Tutar { get; set; }
        public int DOVTIP { get; set; }
        public double DOVTUT { get; set; }
        public string DovTL { get; set; }
        public string Plasiyer { get; set; }
        public string Proje_Kodu { get; set; }
        public string Referans { get; set; }
        public string Aciklama1 { get; set; }
        public string Aciklama2 { get; set; }
        public string Belge_Tipi { get; set; }
        public string CRapKod { get; set; }
        public string Rapor_Kodu2 { get; set; }
        public string Seri_No { get; internal set; }
        public int Dekont_No { get; internal set; }
    }
}
