/*
 * Pairs a row key with a message text, one entry per row.
 */
using System.ComponentModel.Design;

namespace welriDor.Common.Models;

public class RequiredMessages
{
    public string RowKey { get; set; }

    public string Message { get; set; }
}
