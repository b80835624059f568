/*
 * Carries a list of transaction ids, despite the singular name TransactionId, with a column name
 * and two column values.
 */
using System.Collections.Generic;

namespace welriDor.Common.Models
{
    public class VisaOpenModalResponse
    {
        public List<string> TransactionId { get; set; }
        public string ColumnName { get; set; }
        public string ColumnValue { get; set; }
        public string ColumnValue2 { get; set; }
    }
}
