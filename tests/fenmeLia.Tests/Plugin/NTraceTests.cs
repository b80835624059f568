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
        /// <summary>Sets up tracing as AppInit.ConfigureLogger does for the level, in a new folder.</summary>
        private static string Configure(LogLevel logLevel, Action<string> before = null)
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            before?.Invoke(root);
            NTraceBase<NTraceMsgPack, NTrace>.RootPath = root;
            NTraceBase<NTraceMsgPack, NTrace>.TraceSettings = new NTraceSettings()
            {
                AutoFlush = true,
                EnableFileLog = logLevel == LogLevel.Off ? false : true,
                FileLogPath = "PluginTestAppLogs\\log.txt",
                FileMaxCount = 3,
                FileMaxSize = 1,
                TraceLevel = logLevel == LogLevel.Off ? LogLevel.Fatal : logLevel,
            };
            Singleton<NTrace>.Instance().Configure(true);
            return Path.Combine(root, "PluginTestAppLogs");
        }

        [Fact]
        public void NTrace_writes_its_log_file_up_to_the_level_and_none_when_off()
        {
            try
            {
                var logs = Configure(LogLevel.Warn);
                Trace.TraceWarning("uyarı yazıldı");
                Trace.TraceInformation("bilgi yazılmadı");
                Singleton<NTrace>.Instance().Configure(false);

                var text = File.ReadAllText(Path.Combine(logs, "log.txt"));
                Assert.Contains("uyarı yazıldı", text);
                Assert.DoesNotContain("bilgi yazılmadı", text);

                logs = Configure(LogLevel.Off);
                Trace.TraceError("hata");
                Assert.False(Directory.Exists(logs));
            }
            finally
            {
                Singleton<NTrace>.Instance().Configure(false);
            }
        }

        [Fact]
        public void NTrace_moves_a_full_log_file_aside_and_keeps_at_most_FileMaxCount_files()
        {
            try
            {
                var logs = Configure(LogLevel.Info, root =>
                {
                    Directory.CreateDirectory(Path.Combine(root, "PluginTestAppLogs"));
                    File.WriteAllBytes(Path.Combine(root, "PluginTestAppLogs", "log.txt"), new byte[1024 * 1024]);
                    File.WriteAllText(Path.Combine(root, "PluginTestAppLogs", "log.1.txt"), "önceki");
                    File.WriteAllText(Path.Combine(root, "PluginTestAppLogs", "log.2.txt"), "en eski");
                });
                Trace.TraceInformation("yeni");
                Singleton<NTrace>.Instance().Configure(false);

                Assert.Equal(new[] { "log.1.txt", "log.2.txt", "log.txt" }, Directory.GetFiles(logs).Select(Path.GetFileName).OrderBy(f => f));
                Assert.Equal(1024 * 1024, new FileInfo(Path.Combine(logs, "log.1.txt")).Length);
                Assert.Equal("önceki", File.ReadAllText(Path.Combine(logs, "log.2.txt")));
            }
            finally
            {
                Singleton<NTrace>.Instance().Configure(false);
            }
        }

        [Fact]
        public void NTraceUtils_writes_the_innermost_error_through_the_categorised_writer_when_a_category_is_set()
        {
            var lines = new System.Collections.Generic.List<string>();
            var error = new InvalidOperationException("dış", new ArgumentException("iç"));

            NTraceUtils.NTraceWriteLine((m, c) => lines.Add(c + ":" + m), m => lines.Add(m), new NTraceMsgPack { Message = "fiş", Category = "", Ex = error });
            NTraceUtils.NTraceWriteLine((m, c) => lines.Add(c + ":" + m), m => lines.Add(m), new NTraceMsgPack { Message = "fiş", Category = "Banka" });

            Assert.Equal(new[] { "fiş", "iç", "Banka:fiş" }, lines);
        }
    }
}
