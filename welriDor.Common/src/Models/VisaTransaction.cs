/*
 * One card transaction with its original and current amount and currency, dates, codes, tax
 * figures and ERP coding fields.
 */
using System;

namespace welriDor.Common.Models
{
    public class VisaTransaction
    {

        public string CardNumber { get; set; }

        public decimal OriginalAmount { get; set; }
        public string OriginalCurrency { get; set; }
        public decimal Amount { get; set; }
        public string Currency { get; set; }
        public DateTime ValorDate { get; set; }
        public DateTime TransactionDate { get; set; }
        public string TransactionCode { get; set; }
        /// <summary>
        /// Each instance creates its own array of these codes.
        /// </summary>
        private string[] creditTransactionCodes = new string[] { "31", "11", "61", "65", "71", "73" };
        /// <summary>
        /// Computed on each read by exact string match against that list: TransactionCode "61"
        /// gives "A", while "12", " 61" or null give "B". It has no setter, so it cannot be
        /// assigned.
        /// </summary>
        public string debitOrCredit => (Array.Exists(creditTransactionCodes, element => element == TransactionCode)) ? "A" : "B";
        public string TransactionCodeDesc { get; set; }
        public string Description { get; set; }
        public string AccountPeriod { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal KdvAmount { get; set; }
        public string TransactionId { get; set; }
        public string authCode { get; set; }
        public string workplace { get; set; }
        public string department { get; set; }
        public string bankName { get; set; }
        public string projectCode { get; set; }
        public int payNo { get; set; }
        public string salesmanCode { get; set; }
        public string erpCustomerCode { get; set; }
        public string erpBankCode { get; set; }
        public string speCode { get; set; }
    }
}
