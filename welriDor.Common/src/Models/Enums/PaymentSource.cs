/*
 * Payment origin codes 0 to 5; SelfPayment is 0 and therefore the default.
 */
namespace welriDor.Common.Models.Enums
{
    public enum PaymentSource
    {
        SelfPayment = 0,
        ErpRelated = 1,
        CustomerBalance = 2,
        PaymentOrders = 3,
        Excel = 4,
        ReceivableAging = 5
    }
}
