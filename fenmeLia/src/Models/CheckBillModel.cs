/*
 * A plain property bag for one cheque or note, with no checks or logic of its own. NetOpenX50 is
 * imported only for the TCekSenType of CekSenType.
 */
using System;
using NetOpenX50;

namespace fenmeLia.Models
{
    /// <summary>
    /// An ERP cheque or note (TBLMCEK, TBLBCEK, TBLMSEN, TBLBSEN).
    /// </summary>
    public class CheckBillModel
    {
        public string CheckBillNo { get; set; }
        public string PlasiyerCode { get; set; }
        public string ScVerenK { get; set; }
        public string ScAborclu { get; set; }
        public string ScVerilenK { get; set; }
        public string ProjectCode { get; set; }
        public string MuhRefCode { get; set; }
        public string SeriNo { get; set; }
        public string Currency { get; set; }
        public string DovCinsi { get; set; }
        public string RaporKodu { get; set; }
        public string RapKod { get; set; }
        public string ScYeri { get; set; }
        public string BankaKodu { get; set; }
        public string VirmanHesapKodu { get; set; }
        public string BorcCariKodu { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// DueDate is a DateTime, unlike the string dates that other models here carry, such as
        /// DorlevelCheckTransferModel.TARIH.
        /// </summary>
        public DateTime DueDate { get; set; }
        public double Amount { get; set; }
        public double DovTutar { get; set; }
        public double DEKDOVTUT { get; set; }
        public double DEKTUTAR { get; set; }
        public int DOVTIP { get; set; }
        /// <summary>
        /// The enum comes from NetOpenX50, so its values are that library's and not this program's.
        /// </summary>
        public TCekSenType CekSenType { get; set; }
    }
}
