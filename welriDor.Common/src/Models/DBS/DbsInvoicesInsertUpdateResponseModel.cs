/*
 * Wraps a DbsInvoice list in InvoiceList, which stays null unless assigned.
 */
using welriDor.Common.Models;
using System.Collections.Generic;

namespace welriDor.Common.Models.DBS
{
    public class DbsInvoicesInsertUpdateResponseModel
    {
        public List<DbsInvoice> InvoiceList { get; set; }
    }
}
