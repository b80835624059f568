/*
 * JSON model whose jagged byte array serializes as a "byteData" array of base64 strings.
 */
namespace welriDor.Common.Models
{
    using Newtonsoft.Json;
    public class DocumentInfo
    {
        [JsonProperty("byteData")]
        public byte[][] ByteData { get; set; }
    }
}
