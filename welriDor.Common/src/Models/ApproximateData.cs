/*
 * Holds four Turkish-keyed JSON totals as strings. JsonProperty binds each key to an English
 * property name, so renaming a property leaves the serialized keys unchanged, and the values keep
 * whatever text formatting the source sent.
 */
using Newtonsoft.Json;

namespace welriDor.Common.Models
{
    public class ApproximateData
    {
        /// <summary>
        /// Borç
        /// </summary>
        [JsonProperty("Borc")]
        public string Debt { get; set; }

        /// <summary>
        /// Alacak
        /// </summary>
        [JsonProperty("Alacak")]
        public string CreditBalance { get; set; }

        /// <summary>
        /// Banka
        /// </summary>
        [JsonProperty("Banka")]
        public string BankTitle { get; set; }
        /// <summary>
        /// Kasa
        /// </summary>
        [JsonProperty("Kasa")]
        public string Deposit { get; set; }
    }
}
