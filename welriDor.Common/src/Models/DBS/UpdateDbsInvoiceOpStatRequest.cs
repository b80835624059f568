/*
 * Carries DbsInvoice rows in Data, which starts as an empty list so callers can add to it without
 * a null check.
 */
using welriDor.Common.Models;
using System.Collections.Generic;

namespace welriDor.Common.Models.DBS
{
    public class UpdateDbsInvoiceOpStatRequest
    {
        public List<DbsInvoice> Data { get; set; } = new List<DbsInvoice>();
    }
}
