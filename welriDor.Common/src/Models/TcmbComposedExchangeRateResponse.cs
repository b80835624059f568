/*
 * Returns an exchange rate as a double alongside an error message text.
 */
namespace welriDor.Common.Models
{
    public class TcmbComposedExchangeRateResponse
    {
        public double ExchangeRate { get; set; }

        public string ErrorMessage { get; set; }
    }
}
