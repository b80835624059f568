/*
 * Holds one rate for a currency with a buy-or-sale string and its date kept as text.
 */
namespace welriDor.Common.Models;

public class TcmbExchangeRate
{
    public string Currency { get; set; }

    public string BuyOrSale { get; set; }

    public double Amount { get; set; }

    public string ExchangeDate { get; set; }
}
