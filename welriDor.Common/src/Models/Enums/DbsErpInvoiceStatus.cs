/*
 * Invoice status codes with explicit values; None is 0, the default for unset fields.
 */
namespace welriDor.Common.Models.Enums
{
    public enum DbsErpInvoiceStatus
    {
        None = 0,
        Insert = 1,
        Update = 2,
        Cancel = 3,
        Charged = 4,
        Error = 5,
        LimitError = 6,
        PartiallyCharged = 7
    }
}
