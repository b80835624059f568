namespace fenmeLia.VeldaTia.Log.Tracing
{
    /// <summary>
    /// Settings shared by a trace type: where its files go and what it writes.
    /// </summary>
    public abstract class NTraceBase<TMsgPack, TTrace> where TMsgPack : NTraceMsgPack
    {
        /// <summary>
        /// Folder that a relative FileLogPath is taken from.
        /// </summary>
        public static string RootPath { get; set; }

        public static NTraceSettings TraceSettings { get; set; } = new NTraceSettings();
    }
}
