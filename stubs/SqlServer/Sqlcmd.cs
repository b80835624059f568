// Part of the SQL Server stand-in: stands in for SQL Server's command-line tool as `sqlcmd -i FILE`, running a
// T-SQL script batch by batch (a batch ends at a line GO) through the stand-in's SqlCommand. prepare-db applies
// the plug-in's own scripts with it. Usage: mono SqlServerStandIn.exe CONNECTION-STRING FILE...
using System.IO;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    internal static class Sqlcmd
    {
        private static void Main(string[] args)
        {
            using (var connection = new SqlConnection(args[0]))
            {
                connection.Open();
                for (int i = 1; i < args.Length; i++)
                    foreach (string batch in Regex.Split(File.ReadAllText(args[i]), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                        if (batch.Trim().Length > 0)
                            new SqlCommand(batch, connection).ExecuteNonQuery();
            }
        }
    }
}
