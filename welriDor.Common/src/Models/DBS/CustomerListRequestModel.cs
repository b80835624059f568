/*
 * Holds the filters plus PageSize and PageNo for a customer list query; IsActive and FromErp are
 * ints here, though CustomerResponseModel carries them as bools.
 */
namespace welriDor.Common.Models.DBS
{
    public class CustomerListRequestModel
    {
        public int IsActive { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string CurrencyCode { get; set; }
        public string IdNo { get; set; }
        public bool HasDbsBank { get; set; }
        public int FromErp { get; set; }
        public int PageSize { get; set; }
        public int PageNo { get; set; }
    }
}
