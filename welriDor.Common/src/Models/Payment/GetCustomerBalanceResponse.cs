/*
 * One customer's balance row with Debit, Credit, Total and an Iban; Total is stored, not computed
 * from the other two.
 */
namespace welriDor.Common.Models.Payment
{
    public class GetCustomerBalanceResponse
    {
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public decimal Total { get; set; }
        public string Iban { get; set; }
    }
}
