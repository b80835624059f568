/*
 * Exercises the trace logging that AppInit.ConfigureLogger sets up. Trace calls go to NTrace,
 * which writes log.txt under PluginTestAppLogs, drops messages below the configured level and
 * moves a full file aside into numbered files. Each test clears the NTrace configuration and
 * deletes the folder before and after it runs, and turns tracing off before reading files back.
 * The last test checks how NTraceUtils chooses between the plain and the categorised writer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using fenmeLia.VeldaTia.Common;
using fenmeLia.VeldaTia.Enums;
using fenmeLia.VeldaTia.Log.Tracing;
using welsaLix.VeldaTia.Log.Tracing;
using Xunit;

namespace fenmeLia.Tests.Plugin
{
    [Collection("AppHelper")]
    public class NTraceTests
    {
        /// <summary>Where AppInit.ConfigureLogger puts the plug-in's log: beside the plug-in.</summary>
        private static readonly string Logs = Path.Combine(Path.GetDirectoryName(typeof(AppInit).Assembly.Location), "PluginTestAppLogs");

        private static void Clear()
        {
            // Turns NTrace off before the folder is deleted, so each test starts with no log
            // folder.
            Singleton<NTrace>.Instance().Configure(false);
            if (Directory.Exists(Logs)) Directory.Delete(Logs, true);
        }

        [Fact]
        public void NTrace_writes_its_log_file_up_to_the_level_and_none_when_off()
        {
            Clear();
            try
            {
                // At Off, even an error trace leaves no folder behind.
                AppInit.ConfigureLogger(LogLevel.Off);
                Trace.TraceError("hata");
                Assert.False(Directory.Exists(Logs));

                AppInit.ConfigureLogger(LogLevel.Warn);
                Trace.TraceWarning("uyarı yazıldı");
                Trace.TraceInformation("bilgi yazılmadı");
                // Tracing is turned off before log.txt is read back.
                Singleton<NTrace>.Instance().Configure(false);

                var text = File.ReadAllText(Path.Combine(Logs, "log.txt"));
                Assert.Contains("uyarı yazıldı", text);
                Assert.DoesNotContain("bilgi yazılmadı", text);
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void NTrace_moves_a_full_log_file_aside_and_keeps_at_most_FileMaxCount_files()
        {
            Clear();
            try
            {
                // AppInit keeps 10 files of up to 10 MB.
                Directory.CreateDirectory(Logs);
                // Worked case: log.txt is already exactly 10 MB and log.1.txt to log.9.txt hold
                // "1" to "9".
                File.WriteAllBytes(Path.Combine(Logs, "log.txt"), new byte[10 * 1024 * 1024]);
                for (var i = 1; i <= 9; i++)
                    File.WriteAllText(Path.Combine(Logs, $"log.{i}.txt"), i.ToString());

                AppInit.ConfigureLogger(LogLevel.Info);
                Trace.TraceInformation("yeni");
                Singleton<NTrace>.Instance().Configure(false);

                // After one new message there are still 10 files. The full file has become
                // log.1.txt, old log.1 to log.8 have shifted up by one, and old log.9 is gone.
                Assert.Equal(10, Directory.GetFiles(Logs).Length);
                Assert.Equal(10 * 1024 * 1024, new FileInfo(Path.Combine(Logs, "log.1.txt")).Length);
                // Reading log.2.txt to log.9.txt in order gives "12345678", which shows each old
                // file moved up by exactly one.
                Assert.Equal("12345678", string.Concat(Enumerable.Range(2, 8).Select(i => File.ReadAllText(Path.Combine(Logs, $"log.{i}.txt")))));
                Assert.Contains("yeni", File.ReadAllText(Path.Combine(Logs, "log.txt")));
            }
            finally
            {
                Clear();
            }
        }

        [Fact]
        public void NTraceUtils_writes_the_innermost_error_through_the_categorised_writer_when_a_category_is_set()
        {
            var lines = new System.Collections.Generic.List<string>();
            var error = new InvalidOperationException("dış", new ArgumentException("iç"));

            // The first call has an empty category and an exception, so it writes the message and
            // then the innermost message "iç" through the plain writer. The second, with category
            // "Banka", goes through the categorised writer as "Banka:fiş".
            NTraceUtils.NTraceWriteLine((m, c) => lines.Add(c + ":" + m), m => lines.Add(m), new NTraceMsgPack { Message = "fiş", Category = "", Ex = error });
            NTraceUtils.NTraceWriteLine((m, c) => lines.Add(c + ":" + m), m => lines.Add(m), new NTraceMsgPack { Message = "fiş", Category = "Banka" });

            Assert.Equal(new[] { "fiş", "iç", "Banka:fiş" }, lines);
        }
    }
}
