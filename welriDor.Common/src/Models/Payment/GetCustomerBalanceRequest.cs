/*
 * Collects the filters for a customer balance query: a date window, one customer code, multi-value
 * lists, single code fields and a balance range. Nothing here validates or combines them.
 */
using System;
using System.Collections.Generic;

namespace welriDor.Common.Models.Payment
{
    public class GetCustomerBalanceRequest
    {
        /// <summary>
        /// The dates and balanceMin/balanceMax are nullable, so an unset one stays null; a
        /// balanceMin of zero is distinct from having no balanceMin.
        /// </summary>
        public DateTime? dateStart { get; set; }
        public DateTime? dateEnd { get; set; }
        public string customerCode { get; set; }
        /// <summary>
        /// Every list starts null, not empty, unless the caller assigns one.
        /// </summary>
        public List<string> projectCode { get; set; }
        public List<string> departments { get; set; }
        public List<string> branches { get; set; }
        public List<string> tradingGroup { get; set; }
        public List<string> salesman { get; set; }
        public List<string> customerSpeCode1 { get; set; }
        public List<string> customerSpeCode2 { get; set; }
        public List<string> customerSpeCode3 { get; set; }
        public List<string> customerSpeCode4 { get; set; }
        public List<string> customerSpeCode5 { get; set; }
        public List<string> customerAuthCode { get; set; }
        public string customerCode1 { get; set; }
        public string customerCode2 { get; set; }
        public string customerCode3 { get; set; }
        public string customerCode4 { get; set; }
        public string customerCode5 { get; set; }
        public string groupCode { get; set; }
        public string plasiyerCode { get; set; }
        public string reportCode { get; set; }
        public string reportCode2 { get; set; }
        public decimal? balanceMin { get; set; }
        public decimal? balanceMax { get; set; }
    }
}
