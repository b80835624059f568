/*
 * Numbers start at 1, so default(LogType) is 0 and matches no member.
 */
namespace welriDor.Common.Models.Enums
{
    public enum LogType
    {
        OHOLog = 1,
        POSLog = 2 
    }
}
