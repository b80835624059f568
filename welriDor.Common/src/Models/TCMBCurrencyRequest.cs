/*
 * Builds a currency conversion request whose JSON names differ from the C# names: PresentCurrency
 * is sent as currency, TargetCurrency as toCurrency and BuyingOrSelling as buyOrSales.
 */
using System;
using Newtonsoft.Json;

namespace welriDor.Common.Models;

public class TCMBCurrencyRequest
{
    [JsonProperty(PropertyName = "currency")]
    public string PresentCurrency { get; set; }

    [JsonProperty(PropertyName = "toCurrency")]
    public string TargetCurrency { get; set; }

    /// <summary>
    /// Non-nullable, so an unset date is serialized as DateTime.MinValue.
    /// </summary>
    [JsonProperty(PropertyName = "date")]
    public DateTime DateOfExchangeRate { get; set; }

    [JsonProperty(PropertyName = "type")]
    public string ResponseType { get; set; }

    [JsonProperty(PropertyName = "buyOrSales")]
    public string BuyingOrSelling { get; set; }
}
