/*
 * Holds a response whose byteData JSON field deserializes into an array of byte arrays, plus a
 * wrapper pairing it with an error message.
 */
using Newtonsoft.Json;

namespace welriDor.Common.Models
{
    public class TransactionDocumentPdfResponse
    {
        [JsonProperty("byteData")]
        public byte[][] ByteData { get; set; }
    }

    public class TransactionDocumentPdfComposedResponse
    {
        public TransactionDocumentPdfResponse Response { get; set; }
        
        public string ErrorMessage { get; set; }
    }
}
