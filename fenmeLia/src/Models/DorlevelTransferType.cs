namespace fenmeLia.Models
{
    /// <summary>
    /// The ERP's transfer kind, as TBLBNKLOGTRA.ISLEMTIPI stores it.
    /// </summary>
    public enum DorlevelTransferType
    {
        Cari = 0,
        Havale_Eft = 1,
        Virman = 2
    }
}
