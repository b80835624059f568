using System.Diagnostics;
using System.IO;
using fenmeLia.VeldaTia.Enums;

namespace fenmeLia.VeldaTia.Log.Tracing
{
    /// <summary>
    /// Sends the process's trace output (System.Diagnostics.Trace) to a file as TraceSettings say.
    /// </summary>
    public class NTrace : NTraceBase<NTraceMsgPack, NTrace>
    {
        private TextWriterTraceListener _fileListener;

        /// <summary>
        /// Drops the file this trace wrote to before; with fileLog, and when the settings enable it,
        /// opens the file again and writes the levels up to TraceLevel into it.
        /// </summary>
        public void Configure(bool fileLog)
        {
            if (_fileListener != null)
            {
                Trace.Listeners.Remove(_fileListener);
                _fileListener.Dispose();
                _fileListener = null;
            }

            var settings = TraceSettings;
            if (!fileLog || settings == null || !settings.EnableFileLog || settings.TraceLevel == LogLevel.Off) return;

            var file = Path.Combine(RootPath ?? string.Empty, settings.FileLogPath.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            Roll(file, settings.FileMaxCount, settings.FileMaxSize);

            _fileListener = new TextWriterTraceListener(file)
            {
                Filter = new EventTypeFilter(Levels[(int)settings.TraceLevel])
            };
            Trace.Listeners.Add(_fileListener);
            Trace.AutoFlush = settings.AutoFlush;
        }

        private static readonly SourceLevels[] Levels =
        {
            SourceLevels.Off, SourceLevels.Critical, SourceLevels.Error, SourceLevels.Warning, SourceLevels.Information, SourceLevels.Verbose
        };

        /// <summary>
        /// Moves a file over maxSizeMb aside as name.1.ext, shifting older copies up and dropping
        /// those past maxCount files.
        /// </summary>
        private static void Roll(string file, int maxCount, int maxSizeMb)
        {
            if (maxSizeMb <= 0 || !File.Exists(file) || new FileInfo(file).Length < maxSizeMb * 1024L * 1024L) return;

            string Copy(int i) => Path.ChangeExtension(file, i + Path.GetExtension(file));
            for (var i = maxCount - 1; i >= 1; i--)
            {
                if (!File.Exists(Copy(i))) continue;
                if (i + 1 >= maxCount) File.Delete(Copy(i));
                else File.Move(Copy(i), Copy(i + 1));
            }
            if (maxCount > 1) File.Move(file, Copy(1));
            else File.Delete(file);
        }
    }
}
