/*
 * Carries ERP customer rows for Dbs use in a wrapper whose list starts empty, so rows can be added
 * without a null check; every row field is a string.
 */
using welriDor.Common.Models.DBS;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace welriDor.Common.Models
{
    public class ErpCustomerListForDBS
    {
        public List<ErpCustomerForDBS> erpCustomerListForDBS { get; set; } = new List<ErpCustomerForDBS>();
    }
    public class ErpCustomerForDBS
    {
        public string ID { get; set; }
        public string Kodu { get; set; }
        public string Açıklaması { get; set; }
        public string VKN_TCKN { get; set; }
        public string ParaBirimi { get; set; }
    }
}
