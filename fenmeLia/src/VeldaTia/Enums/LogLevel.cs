namespace fenmeLia.VeldaTia.Enums
{
    /// <summary>
    /// Numbered as the widget's log level setting reads it: kapalı-0 ... verbose-5.
    /// </summary>
    public enum LogLevel
    {
        Off = 0,
        Fatal = 1,
        Error = 2,
        Warn = 3,
        Info = 4,
        Verbose = 5
    }
}
