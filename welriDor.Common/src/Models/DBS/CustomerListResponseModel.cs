/*
 * Returns a customer list as data, plus a totalCount that is set apart from it.
 */
using System.Collections.Generic;

namespace welriDor.Common.Models.DBS
{
    public class CustomerListResponseModel
    {
        public List<CustomerResponseModel> data { get; set; }
        public int totalCount { get; set; }
    }
}
