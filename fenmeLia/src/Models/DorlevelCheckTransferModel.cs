namespace fenmeLia.Models
{
    /// <summary>
    /// A bank movement of the ERP that may already hold a transfer (TBLBNKHESTRA).
    /// </summary>
    public class DorlevelCheckTransferModel
    {
        public string TARIH { get; set; }
        public string BA { get; set; }
        public string NETHESKODU { get; set; }
        public string BELGENO { get; set; }
        public int DOVIZTIPI { get; set; }
        public double TUTAR { get; set; }
        public int LINENR { get; set; }
    }
}
