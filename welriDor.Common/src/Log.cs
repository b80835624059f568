/*
 * Appends timestamped, status-tagged lines to a per-day text file in a Logs folder beside the
 * calling assembly, filtered by a level given at construction. The constructor fixes the folder,
 * folder-derived name and date once. Write and Default rebuild the path from them on every call
 * and swallow any file error, so logging never throws to the caller.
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
    public class Log
    {
        private readonly string LogDate;
        private readonly string LogPath;
        private readonly string AppName;
        private readonly int _logLevel;

        /// <summary>
        /// The date is fixed in the constructor, so an instance kept past midnight keeps appending
        /// to the earlier day's file.
        /// </summary>
        private string FilePath => LogPath + "\\" + AppName + "_" + LogDate + ".txt";

        public Log(int logLevel)
        {
            LogDate = DateTime.Now.Date.ToString("dd-MM-yyyy");
            LogPath = Path.GetDirectoryName(Assembly.GetCallingAssembly().Location) + "\\Logs";
            AppName = Path.GetFileName(Path.GetDirectoryName(Assembly.GetCallingAssembly().Location));
            _logLevel = logLevel;

            if (Directory.Exists(LogPath) == false)
            {
                // If creation fails, each later append also fails and is silently dropped.
                try { Directory.CreateDirectory(LogPath); } catch { /* ignored */ }
            }
        }

        public void Default([CallerMemberName] string callerName = "")
        {
            // Level 0 keeps only NecessaryLogs statuses. Debug is not among them, so this call
            // writes nothing at level 0, while any other level writes.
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
                if (!NecessaryLogs.Contains(logStatus)) return;
            }

            try
            {
                File.AppendAllText(FilePath, $"[{logStatus.GetDescription()}]: {DateTime.Now:HH:mm:ss:fff} => {callerName} - {message}\n");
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
