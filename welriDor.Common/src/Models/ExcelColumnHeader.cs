/*
 * Pairs a row string with a header value for one Excel column.
 */
namespace welriDor.Common.Models;

public class ExcelColumnHeader
{
    public string Row { get; set; }

    public string Value { get; set; }
}
