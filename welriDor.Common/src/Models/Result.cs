/*
 * Reports an outcome that starts as a success with no error scope until a caller sets a failure
 * and a message.
 */
using welriDor.Common.Models.Enums;

namespace welriDor.Common.Models;

public class Result
{
    public string Message { get; set; }

    public bool Success { get; set; } = true;

    public ErrorScope ErrorScope { get; set; } = ErrorScope.None;
}
