using System;
using System.Diagnostics;
using System.Threading;
using SqlServerStandIn;
using welriDor.Common;

namespace fenmeLia.Tests.ExternalTables
{
    /// <summary>
    /// The test database that tests/run makes (stubs/SqlServer/prepare-db), reached with SQL Server's
    /// connection string as the program builds it. SQLSERVER_STANDIN_SERVER names the server; this machine by default.
    /// </summary>
    internal static class Db
    {
        public static readonly string Connection =
            $"Server={Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_SERVER") ?? "localhost"};Database=erptest;User Id=welridor;Password=welridor";

        public static readonly Log Log = new Log(1);

        /// <summary>Runs the SQL with its values as parameters @p0, @p1, ... in their order.</summary>
        public static T Run<T>(string sql, object[] values, Func<SqlCommand, T> run)
        {
            using (var conn = new SqlConnection(Connection))
            {
                conn.Open();
                using (var comm = new SqlCommand(sql, conn))
                {
                    for (var i = 0; i < values.Length; i++) comm.Parameters.AddWithValue("@p" + i, values[i]);
                    return run(comm);
                }
            }
        }

        public static object Scalar(string sql, params object[] values) => Run(sql, values, comm => comm.ExecuteScalar());

        public static bool TableExists(string name) =>
            (int)Scalar("SELECT COUNT(1) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = @p0", name) == 1;

        /// <summary>For jobs that run without a handle to wait on (async void).</summary>
        public static bool WaitFor(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000) Thread.Sleep(50);
            return done();
        }
    }
}
