/*
 * One customer row with string ids, active and FromErp flags, codes, currency, LogicalRef and a
 * HasDbsBank flag; it is the element type of CustomerListResponseModel.data.
 */
namespace welriDor.Common.Models.DBS
{
    public class CustomerResponseModel
    {
        public string Id { get; set; }
        public string TenantId { get; set; }
        public bool IsActive { get; set; }
        public bool FromErp { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string IdNo { get; set; }
        public string CurrencyCode { get; set; }
        public bool HasDbsBank { get; set; }
        public string LogicalRef { get; set; }
    }
}
