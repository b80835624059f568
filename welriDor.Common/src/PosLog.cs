/*
 * Mirrors the general logger but writes to a PosLogs folder beside the calling assembly, appending
 * status-, caller- and time-tagged lines to a per-day text file filtered by a construction-time
 * level. The folder, folder-derived name and date are fixed in the constructor, the path is
 * rebuilt on each call, and file errors are swallowed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using welriDor.Common.Models.Enums;
using welriDor.Common.Utility;

namespace welriDor.Common
{
    public class PosLog
    {
        private readonly string LogDate;
        private readonly string LogPath;
        private readonly string AppName;
        private readonly int _logLevel;

        private string FilePath => LogPath + "\\" + AppName + "_" + LogDate + ".txt";

        public PosLog(int logLevel)
        {
            LogDate = DateTime.Now.Date.ToString("dd-MM-yyyy");
            // GetCallingAssembly means the assembly that invoked this constructor, so each
            // consumer logs next to its own location.
            LogPath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location) + "\\PosLogs";
            // AppName is the name of the folder holding that assembly, not the assembly file name.
            AppName = Path.GetFileName(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location));
            _logLevel = logLevel;

            if (Directory.Exists(LogPath) == false)
            {
                try { Directory.CreateDirectory(LogPath); } catch { /* ignored */ }
            }
        }

        public void Default([CallerMemberName] string callerName = "")
        {
            if (_logLevel == 0)
            {
                if (!NecessaryLogs.Contains(LogStatus.Debug)) return;
            }
    
            try
            {
                File.AppendAllText(FilePath,
                    $"[{LogStatus.Debug.GetDescription()}]: {DateTime.Now:HH:mm:ss} => {callerName} - Method çağrıldı.\n");
            }
            catch
            {
                // ignored
            }
        }

        public void Write(string message, LogStatus logStatus = LogStatus.Info, [CallerMemberName] string callerName = "")
        {
            if (_logLevel == 0)
            {
                // At level 0 only statuses in NecessaryLogs pass, while any other level writes all
                // of them, including Debug from Default.
                if (!NecessaryLogs.Contains(logStatus)) return;
            }

            try
            {
                // Unlike the general logger's Write, this timestamp has no milliseconds.
                File.AppendAllText(FilePath, $"[{logStatus.GetDescription()}]: {DateTime.Now:HH:mm:ss} => {callerName} - {message}\n");
            }
            catch
            {
                // ignored
            }
        }

        private static readonly List<LogStatus> NecessaryLogs = new List<LogStatus>
        {
            LogStatus.Info, LogStatus.Success, LogStatus.Error, LogStatus.Warning
        };
    }
}
