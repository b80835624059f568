/*
 * Holds currency type codes and optional amounts for a value and for its opposite side, plus the
 * resource type the currency data comes from.
 */
namespace welriDor.Common.Models;

public class CurrencyKeys
{
    public int OppositeCurrencyType { get; set; }

    public string OppositeCurrencyName { get; set; }

    public double? OppositeCurrencyAmount { get; set; }

    public int CurrencyType { get; set; }

    public double? CurrencyAmount { get; set; }

    public UserCurrencyResourceType userCurrencyResourceType { get; set; }

    /// <summary>
    /// False by default, so the opposite currency is treated as fixed unless a caller enables
    /// changes.
    /// </summary>
    public bool OppositeCurrencyCanChange { get; set; } = false;
}
