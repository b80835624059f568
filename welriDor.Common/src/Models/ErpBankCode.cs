/*
 * Pairs an ERP bank code with its title; the constructor sets both to empty strings so neither
 * starts null.
 */
namespace welriDor.Common.Models;

public class ErpBankCode
{
    public string code { get; set; }

    public string title { get; set; }

    public ErpBankCode()
    {
        code = string.Empty;
        title = string.Empty;
    }
}
