/*
 * Pairs an ERP customer code with its title; the constructor sets both to empty strings so neither
 * starts null.
 */
namespace welriDor.Common.Models;

public class ErpCustomerCode
{
    public string code { get; set; }

    public string title { get; set; }

    public ErpCustomerCode()
    {
        code = string.Empty;
        title = string.Empty;
    }
}
