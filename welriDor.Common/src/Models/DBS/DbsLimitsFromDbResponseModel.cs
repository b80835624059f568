/*
 * Wraps DbsCustomerLimitModel rows in LimitList, which stays null unless assigned.
 */
using welriDor.Common.Models.DBS;
using System.Collections.Generic;

namespace welriDor.Common.Models.DBS
{
    public class DbsLimitsFromDbResponseModel
    {
        public List<DbsCustomerLimitModel> LimitList { get; set; }
    }
}
