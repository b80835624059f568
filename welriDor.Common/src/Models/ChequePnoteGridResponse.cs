/*
 * Holds one grid row for a ChequePnote entry: portfolio number, amount and currency, a second
 * amount and currency pair in DovTutar and DovCins, and reference, bank account, card type, branch
 * and department fields.
 */
namespace welriDor.Common.Models;

public class ChequePnoteGridResponse
{
    public string PortfolioNo { get; set; }

    public decimal Amount { get; set; }

    public string Currency { get; set; }

    public decimal DovTutar { get; set; }

    public string DovCins { get; set; }

    public string LOGICALREF { get; set; }

    public string BANKACCCODE { get; set; }

    public string CARDTYPE { get; set; }

    public int BRANCH { get; set; }

    public int DEPARTMENT { get; set; }
}
