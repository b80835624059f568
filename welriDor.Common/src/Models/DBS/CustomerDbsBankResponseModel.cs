/*
 * Describes one link between a customer and an integration definition: its active flag, an integer
 * Priority, a bank-side customer code and a tenant, with names carried beside the string ids.
 */
namespace welriDor.Common.Models.DBS
{
    public class CustomerDbsBankResponseModel
    {
        public string Id { get; set; }
        public bool IsActive { get; set; }
        public int Priority { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string IntegrationDefinitionId { get; set; }
        public string IntegrationDefinitionName { get; set; }
        public string BankCustomerDbsCode { get; set; }
        public string TenantId { get; set; }
    }
}
