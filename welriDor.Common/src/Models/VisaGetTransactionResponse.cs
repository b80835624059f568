/*
 * Holds one transaction id with its ERP fiche number and an error message.
 */
using welriDor.Common.Models.DBS;

namespace welriDor.Common.Models
{
    public class VisaGetTransactionResponse
    {
        public string TransactionId { get; set; }
        public string ErpFicheNo { get; set; }
        public string ErrorMessage { get; set; }
    }
}
