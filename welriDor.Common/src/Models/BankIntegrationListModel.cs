/*
 * Carries a bank integration list. BankIntegrationListModel wraps BankIntegrationListData entries
 * with a totalCount, and each entry can embed a BkmBankConsentResponseDto in bkmParams. Each entry
 * keeps three separate active IntegrationType values, for the general, payment and Dbs
 * integrations, beside flags and document URLs for each. These are plain property bags, and the
 * entry constructor's defaults are their only behaviour.
 */
using welriDor.Common.Models.DBS;
using welriDor.Common.Models.Enums;
using System;
using System.Collections.Generic;

namespace welriDor.Common.Models
{
    public class BankIntegrationListModel
    {
        /// <summary>
        /// totalCount is set independently of data, so nothing here keeps it equal to data.Count.
        /// </summary>
        public List<BankIntegrationListData> data { get; set; }
        public int totalCount { get; set; }
    }
    public class BankIntegrationListData
    {
        public string id { get; set; }
        public string code { get; set; }
        public string bankName { get; set; }
        public string bankCode { get; set; }
        public string bankLogoUrl { get; set; }
        public string url { get; set; }
        public string documentUrl { get; set; }
        public bool isOAuthEnable { get; set; }
        /// <summary>
        /// The @ only lets the C# keyword params serve as the property name, so the member's name
        /// is params; it stays null unless assigned.
        /// </summary>
        public Dictionary<string, string> @params { get; set; }
        public bool isIntegrationActive { get; set; }

        public bool isPosIntegration { get; set; }
        public string posDocumentUrl { get; set; }
        public string paymentDocumentUrl { get; set; }


        public bool isBkm { get; set; }
        public bool isWebService { get; set; }
        public IntegrationType ActiveIntegrationType { get; set; }

        public BkmBankConsentResponseDto bkmParams { get; set; }
        public bool canPaymentIntegration { get; set; }
        public bool canBkmPaymentIntegration { get; set; }
        public IntegrationType ActivePaymentIntegrationType { get; set; }
        /// <summary>
        /// registerDate is nullable, unlike the consent dates, so a missing date stays null.
        /// </summary>
        public DateTime? registerDate { get; set; }


        public int backwardsQueryDayLimit { get; set; }
        public int singleQueryDayLimit { get; set; }

        public IntegrationType ActiveDbsIntegrationType { get; set; }
        public bool isDbsActive { get; set; }
        public string dbsDocumentUrl { get; set; }

        /// <summary>
        /// Sets all three active integration types to IntegrationType.None explicitly, so a fresh
        /// entry reports None whatever number that member has in the enum; every other member keeps
        /// its type default.
        /// </summary>
        public BankIntegrationListData()
        {
            ActiveIntegrationType = IntegrationType.None;
            ActivePaymentIntegrationType = IntegrationType.None;
            ActiveDbsIntegrationType = IntegrationType.None;
        }
    }
    public class BkmBankConsentResponseDto
    {
        public string ConsentNo { get; set; }
        public string CompanyType { get; set; }
        public string IdentityType { get; set; }
        public string IdentityValue { get; set; }
        public string CompanyIdentityType { get; set; }
        public string CompanyIdentityValue { get; set; }
        public string BankCode { get; set; }

        /// <summary>
        /// These DateTime members are not nullable, so an unset value reads as DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime AccessDeadline { get; set; }
        public DateTime AccountOperationStartTime { get; set; }
        public DateTime AccountOperationEndTime { get; set; }

        public DateTime CreatedDate { get; set; }

        public bool isActive { get; set; }
    }
}
