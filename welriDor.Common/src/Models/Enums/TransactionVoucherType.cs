/*
 * Voucher kinds with Turkish display text; only HavaleEft is set to 1 and each next member counts
 * up, so PosCreditCard is 11.
 */
using System.ComponentModel;

namespace welriDor.Common.Models.Enums
{
    public enum TransactionVoucherType
    {
        [Description("Havale/EFT Fişi")] HavaleEft = 1,
        [Description("Virman")] Transfer,
        [Description("Banka İşlem Fişi")] Other,
        [Description("Çek Tahsil/Ödeme Fişi")] Check,
        [Description("Senet Tahsil/Ödeme Fişi")] Bill,
        [Description("Kredi Kartı Fişi")] CreditCard,
        [Description("Hizmet Faturası")] ServiceInvoice,
        [Description("Kasa İşlem Fişi")] SafeDeposit,
        [Description("Mahsup Fişi")] Offset,
        [Description("Yevmiye Fişi")] PerDiem,
        /// <summary>
        /// Adding a member above this line shifts the numbers of those after it.
        /// </summary>
        [Description("Pos Kredi Kartı Fişi")] PosCreditCard
    }
}
