namespace fenmeLia.Models
{
    /// <summary>
    /// The ERP bank account code and its bank code.
    /// </summary>
    public class NetHesModel
    {
        public string NetHesCode { get; set; }
        public string NetBankCode { get; set; }
    }
}
