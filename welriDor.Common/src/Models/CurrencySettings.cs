/*
 * Groups a firm's currency options: a get-option string, an ERP currency type code and a
 * decimal-places count.
 */
namespace welriDor.Common.Models;

public class CurrencySettings
{
    public string CurrencyGetOption { get; set; }

    public int CurrencyERPType { get; set; }

    public int CurrencyDecimal { get; set; }
}
