using fenmeLia.VeldaTia.Enums;

namespace fenmeLia.VeldaTia.Log.Tracing
{
    public class NTraceSettings
    {
        public bool AutoFlush { get; set; }

        public bool EnableFileLog { get; set; }

        public string FileLogPath { get; set; }

        /// <summary>
        /// Files kept: the current one and its older copies (log.1.txt, log.2.txt, ...).
        /// </summary>
        public int FileMaxCount { get; set; }

        /// <summary>
        /// Size in MB past which the current file is moved aside when tracing is configured.
        /// </summary>
        public int FileMaxSize { get; set; }

        public LogLevel TraceLevel { get; set; }
    }
}
