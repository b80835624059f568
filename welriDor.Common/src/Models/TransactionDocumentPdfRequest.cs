/*
 * Serializes account, bank and document number under camelCase JSON keys; JsonIgnore keeps
 * IdmToken and TenantId out of the serialized JSON.
 */
using Newtonsoft.Json;

namespace welriDor.Common.Models
{
    public class TransactionDocumentPdfRequest
    {
        [JsonProperty("accountId")]
        public string AccountId { get; set; }
        [JsonProperty("bankId")]
        public string BankId { get; set; }
        [JsonProperty("documentNumber")]
        public string DocumentNumber { get; set; }
        [JsonIgnore]
        public string IdmToken { get; set; }
        [JsonIgnore]
        public string TenantId { get; set; }
    }
}
