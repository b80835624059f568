/*
 * Collects the options for a receivables aging query: dates, customer and code ranges as start/end
 * strings, breakdown and inclusion flags, code lists and two integer settings.
 */
using System;
using System.Collections.Generic;

namespace welriDor.Common.Models.Payment
{
    public class GetReceivablesAgingRequest
    {
        /// <summary>
        /// BaseDate, LimitDate and PaymentDate are nullable, so each can stay unset, while the
        /// bools default to false and the ints to zero.
        /// </summary>
        public DateTime? BaseDate { get; set; }
        public DateTime? LimitDate { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerCodeRange { get; set; }
        public bool BreakdownByAccountType { get; set; }
        public string ProjectCodeStartRange { get; set; }
        public string ProjectCodeEndRange { get; set; }
        public string PlasiyerCodeStartRange { get; set; }
        public string PlasiyerCodeEndRange { get; set; }
        public bool IncludeCounterAccountsUntilBaseDate { get; set; }
        public bool IncludeNotDueCounterAccounts { get; set; }
        public bool IncludeNotDueAccounts { get; set; }
        public bool BreakdownByProjectCode { get; set; }
        public bool BreakdownBySalesRepCode { get; set; }
        public bool ExcludeDeliveryNotes { get; set; }
        /// <summary>
        /// The code lists start null, not empty.
        /// </summary>
        public List<string> GroupCode { get; set; }
        public List<string> CustomerCode1 { get; set; }
        public List<string> CustomerCode2 { get; set; }
        public List<string> CustomerCode3 { get; set; }
        public List<string> CustomerCode4 { get; set; }
        public List<string> CustomerCode5 { get; set; }
        public int DateRange { get; set; }
        public int AgingTransactionDate { get; set; }
        public DateTime? PaymentDate { get; set; }
    }
}
