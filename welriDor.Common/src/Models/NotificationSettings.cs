/*
 * Holds a firm's on or off switches for notifications, package expiry alerts, and several voucher
 * and transfer behaviours; every flag is a plain bool that starts false.
 */
namespace welriDor.Common.Models;

public class NotificationSettings
{
    public bool IsTransactionNotificationEnable { get; set; }

    public bool IsPackageExpiryNotificationEnable { get; set; }

    public bool IsPackageExpiryAlertEnable { get; set; }

    public bool IsRuleServiceFicheKDV { get; set; }

    public bool IsEftPlasiyerCode { get; set; }

    public bool IsTransferFicheErpBankCodeUpdate { get; set; }

    public bool IsTransferBankNoneTransferable { get; set; }

    public bool IsAllVoucherCurrencyReport { get; set; }

    public bool IsOppositeAccountUpdateForHavaleEftDisabled { get; set; }

    public bool IsExtractSelection { get; set; }

    public bool IsCurrentCardSalesPerson { get; set; }
}
