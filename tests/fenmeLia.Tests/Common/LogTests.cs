/*
 * Checks that Log and PosLog append lines to a text file per day, kept in a folder beside the test
 * assembly. Each line carries a level prefix, a time stamp and the name of the calling method or
 * the given name. LogFile rebuilds that file's path so the tests can read back what was written. A
 * random marker in each test picks out only its own lines from a file that other tests and runs
 * share.
 */
using System;
using System.IO;
using System.Linq;
using welriDor.Common;
using welriDor.Common.Models.Enums;
using Xunit;

namespace fenmeLia.Tests.Common
{
    public class LogTests
    {
        /// <summary>
        /// The file name is the assembly folder's own name, an underscore and today's date as
        /// dd-MM-yyyy, under the given subfolder.
        /// </summary>
        private static string LogFile(string folder)
        {
            var dir = Path.GetDirectoryName(typeof(LogTests).Assembly.Location);
            return Path.Combine(dir, folder, Path.GetFileName(dir) + "_" + DateTime.Now.ToString("dd-MM-yyyy") + ".txt");
        }

        [Fact]
        public void Log_writes_a_line_to_its_daily_file_and_level_zero_drops_debug()
        {
            var marker = Guid.NewGuid().ToString("N");
            new Log(0).Write("kept " + marker, LogStatus.Warning);
            // A Debug line from a level-0 Log should be dropped while one from a level-5 Log is
            // kept, so exactly two marked lines remain: the Warning, then the Debug.
            new Log(0).Write("dropped " + marker, LogStatus.Debug);
            new Log(5).Write("verbose " + marker, LogStatus.Debug);

            var lines = File.ReadAllLines(LogFile("Logs")).Where(l => l.Contains(marker)).ToList();
            Assert.Equal(2, lines.Count);
            Assert.Matches(@"^\[Warning\]: \d\d:\d\d:\d\d:\d{3} => Log_writes_a_line_to_its_daily_file_and_level_zero_drops_debug - kept ", lines[0]);
            Assert.StartsWith("[Debug]", lines[1]);
        }

        [Fact]
        public void PosLog_writes_to_its_own_folder()
        {
            var marker = Guid.NewGuid().ToString("N");
            new PosLog(1).Write("pos " + marker, LogStatus.Error, "Settle");

            var line = Assert.Single(File.ReadAllLines(LogFile("PosLogs")), l => l.Contains(marker));
            Assert.Matches(@"^\[Error\]: \d\d:\d\d:\d\d => Settle - pos ", line);
        }
    }
}
