/*
 * Holds per-user feature flags, plus two small classes that each carry one Dbs or money transfer
 * flag. Every bool flag here defaults to false.
 */
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Enums;

namespace welriDor.Common.Models
{
    public class UserSettings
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
        public bool TransferDescriptionToSelectedFields { get; set; }
        /// <summary>
        /// The property shares its type's name, which C# allows; it is nullable, so having no
        /// target field stays null.
        /// </summary>
        public DescriptionTargetField? DescriptionTargetField { get; set; }
        public bool MatchCustomerFromBankDescription { get; set; }
        /// <summary>
        /// The explicit false matches the bool default, so this property starts like the others.
        /// </summary>
        public bool SetEftCorrespondingAccountCurrencyFromBankTransaction { get; set; } = false;
        public bool EDefterProcess { get; set; }
        public bool IsMergeRows { get; set; }
        
    }

    public class DbsSettingParameters
    {
        public bool IsAutoCloseDebtWithDBS { get; set; }
    }


    public class MoneyTransferSettingParameters
    {
        public bool EnableAutoDebtClosingForAgingReceivables { get; set; }
    }
}
