/*
 * One aging row for a receipt of a customer, with its dates, an integer Day and two decimal
 * amounts.
 */
using System;

namespace welriDor.Common.Models.Payment
{
    public class GetReceivablesAgingResponse
    {
        /// <summary>
        /// The dates are non-nullable, so an unset one reads as DateTime.MinValue; Day is stored,
        /// not derived from them here.
        /// </summary>
        public DateTime TransactionDate { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerTitle { get; set; }
        public string ProjectCode { get; set; }
        public string ReceiverIban { get; set; }
        public DateTime ReceiptDate { get; set; }
        public string ReceiptDescription { get; set; }
        public string ReceiptNo { get; set; }
        public DateTime DueDate { get; set; }
        public int Day { get; set; }
        public decimal ReceivableBalance { get; set; }
        public decimal TransactionAmount { get; set; }
    }
}
