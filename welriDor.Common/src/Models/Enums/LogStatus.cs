/*
 * Severity levels passed to Log.Write, each with an English display name; Info is 0 and the
 * default.
 */
using System.ComponentModel;

namespace welriDor.Common.Models.Enums
{
    public enum LogStatus
    {
        [Description("Information")] Info,
        [Description("Success")] Success,
        [Description("Warning")] Warning,
        [Description("Error")] Error,
        [Description("Debug")] Debug
    }
}
