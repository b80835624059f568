/*
 * Holds one customer's limit figures at one bank for a LimitDate, with the customer and the bank
 * each given by id, name and code. All amounts are decimals that default to zero. Nothing here
 * derives one from another, so any relation between TotalLimit, AvailableLimit, BlockedLimit and
 * the rest comes from the code that fills them.
 */
using System;

namespace welriDor.Common.Models.DBS
{
    public class DbsCustomerLimitModel
    {
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerBankCode { get; set; }
        public string BankId { get; set; }
        public string BankName { get; set; }
        public DateTime LimitDate { get; set; }
        public decimal TotalLimit { get; set; }
        public decimal AvailableLimit { get; set; }
        public decimal CalculatedLimit { get; set; }
        public decimal BlockedLimit { get; set; }
        public decimal FeatureInvoiceLimit { get; set; }
        public decimal RiskLimit { get; set; }
        public decimal CurrentUsedCreditAmount { get; set; }
        public decimal SecuredInvoiceAmount { get; set; }
        public decimal UnSecuredInvoiceAmount { get; set; }
    }
}
