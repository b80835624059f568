/*
 * Bundles an IBAN, an account number and a currency for one account control.
 */
namespace welriDor.Common.Models;

public class IbanAccountNoControlModel
{
    public string Iban { get; set; }

    public string AccountNo { get; set; }

    public string Currency { get; set; }
}
