/*
 * Holds one exchange rate as a decimal with its currency, an optional date and a buy-or-sell
 * string.
 */
using System;

namespace welriDor.Common.Models;

public class ExchangeRates
{
    public decimal ExchangeRate { get; set; }

    public string Currency { get; set; }

    public DateTime? Date { get; set; }

    public string BuyOrSell { get; set; }
}
