/*
 * Holds one invoice for Dbs handling: identity and tenant, customer, amounts, dates, ERP
 * classification codes, five free extra fields, limit snapshots and two status enums. It is the
 * element type of both the Dbs insert/update response list and the update request list.
 */
using welriDor.Common.Models.Enums;
using System;

namespace welriDor.Common.Models
{
    public class DbsInvoice
    {
        public string Id { get; set; }
        public string FirmCode { get; set; }
        public string IntegrationDefinitionId { get; set; }
        public string IntegrationDefinitionName { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// CreatedDate, UpdatedDate, InvoiceDate and DueDate are non-nullable, so an unset one
        /// reads as DateTime.MinValue, not null.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string UpdatedBy { get; set; }
        public DateTime UpdatedDate { get; set; }
        public string TenantId { get; set; }
        public string CustomerId { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string InvoiceNo { get; set; }
        public DateTime InvoiceDate { get; set; }
        public DateTime DueDate { get; set; }
        /// <summary>
        /// OldDueDate and ChargedDate are nullable, so a missing value stays null and can be told
        /// apart from a real date.
        /// </summary>
        public DateTime? OldDueDate { get; set; }
        public DateTime? ChargedDate { get; set; }
        public string InvoiceRef { get; set; }
        public string InvoicePayTransRef { get; set; }
        public decimal ChargedAmount { get; set; }
        public decimal Amount { get; set; }
        public string CurrencyCode { get; set; }
        public string PayNo { get; set; }
        /// <summary>
        /// InvoiceStatus is free text, separate from the ErpInvoiceStatus and SavableStatus enums;
        /// nothing here keeps them in step.
        /// </summary>
        public string InvoiceStatus { get; set; }
        public string Description { get; set; }
        public string ProjectCode { get; set; }
        public string SpeCode { get; set; }
        public string DivisionCode { get; set; }
        public string SalesmanCode { get; set; }
        public string AuthCode { get; set; }
        public string Department { get; set; }
        public string TradingGroupCode { get; set; }
        public string ExtraField1 { get; set; }
        public string ExtraField2 { get; set; }
        public string ExtraField3 { get; set; }
        public string ExtraField4 { get; set; }
        public string ExtraField5 { get; set; }
        /// <summary>
        /// Limit figures are stored on each invoice as plain decimals, so they hold whatever was
        /// copied in and default to zero.
        /// </summary>
        public decimal CurrentLimit { get; set; }
        public decimal AvailableLimit { get; set; }
        public string BankMatchNote { get; set; }
        public string CustomerLogicalRef { get; set; }

        /// <summary>
        /// Both enum properties start at their enum's zero value until assigned.
        /// </summary>
        public DbsErpInvoiceStatus ErpInvoiceStatus { get; set; }
        public DbsSavableStatus SavableStatus { get; set; }
    }
}
