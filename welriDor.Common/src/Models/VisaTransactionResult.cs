/*
 * Same shape as VisaGetTransactionResponse: a transaction id, an ERP fiche number and an error
 * message.
 */
namespace welriDor.Common.Models
{
    public class VisaTransactionResult
    {
        public string TransactionId { get; set; }
        public string ErpFicheNo { get; set; }
        public string ErrorMessage { get; set; }
    }
}
