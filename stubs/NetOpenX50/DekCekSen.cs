// Stand-in for the ERP's COM API NetOpenX50 (see Kernel.cs): DekCekSen, the voucher that settles a cheque or
// note through a bank. CSDOdeme (a customer's paper) and BCSDOdeme (an own paper) write the voucher line into
// TBLCEKSENDEK, with CEKSENTIP 1 to 4 for MCEK, BCEK, MSEN, BSEN as the plug-in numbers them, and take the
// paper off the open list of its table (TBLMCEK, ...: SC_SONDUR from 'B' to 'T').
using System;

namespace NetOpenX50
{
    public enum TDekCSTip { csCek, csSenet }

    /// <summary>The paper's table is TBL + the name without "cs"; the numbers are the plug-in's (SetCheckBills).</summary>
    public enum TCekSenType { csMCEK, csMSEN, csBCEK, csBSEN }

    public class DekCekSen
    {
        private readonly Sirket _sirket;

        internal DekCekSen(Sirket sirket)
        {
            _sirket = sirket;
        }

        public string SC_NO { get; set; }
        public string Seri { get; set; }
        public string Fisno { get; set; }
        public DateTime Dekont_Tarihi { get; set; }
        public DateTime Islem_Tarihi { get; set; }
        public double Tutar { get; set; }
        public short DovizTipi { get; set; }
        public double DovizKuru { get; set; }
        public string Aciklama { get; set; }
        public string Banka_Kodu { get; set; }
        public string VirmanHesapKodu { get; set; }
        public string C_M { get; set; }
        public string Proje_Kodu { get; set; }
        public string Plasiyer_Kodu { get; set; }
        public string ReferansKodu { get; set; }

        public void CSDOdeme(TCekSenType tip) => Kaydet(tip);

        public void BCSDOdeme(TCekSenType tip) => Kaydet(tip);

        /// <summary>The debtor (SC_VERENK) and the one it was given to (SC_VERILENK) come from the paper's row.</summary>
        private void Kaydet(TCekSenType tip)
        {
            string table = "TBL" + tip.ToString().Substring(2);
            int cekSenTip = tip == TCekSenType.csMCEK ? 1 : tip == TCekSenType.csBCEK ? 2 : tip == TCekSenType.csMSEN ? 3 : 4;
            int saved = _sirket.Execute("INSERT INTO TBLCEKSENDEK (FISNO, SERI_NO, SC_NO, CEKSENTIP, SC_VERILENK, BORCCARI_KODU, BANKAKODU, VIRMANHES_KOD, " +
                "DEKPLASKODU, DEKPROJEKODU, DEKREFKODU, DEKONTACIK, DEKTUTAR, DEKDOVTUT) " +
                $"SELECT @p0, @p1, SC_NO, @p3, SC_VERILENK, SC_VERENK, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11 FROM {table} WHERE SC_NO = @p2",
                Fisno, Seri, SC_NO, cekSenTip, Banka_Kodu, VirmanHesapKodu, Plasiyer_Kodu, Proje_Kodu, ReferansKodu, Aciklama,
                DovizTipi == 0 ? Tutar : Tutar * DovizKuru, DovizTipi == 0 ? 0 : Tutar);
            if (saved == 0) throw new InvalidOperationException($"{SC_NO}: no such paper in {table}");
            _sirket.Execute($"UPDATE {table} SET SC_SONDUR = 'T' WHERE SC_NO = @p0", SC_NO);
        }
    }
}
