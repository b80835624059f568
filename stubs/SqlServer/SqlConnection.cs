// Stand-in for System.Data.SqlClient.SqlConnection (SQL Server is not to be had here): takes SQL Server's
// connection string (Server/Data Source, Database/Initial Catalog, User Id/UID, Password/PWD) and opens
// the same database on PostgreSQL through Npgsql. setup.sql gives that database what T-SQL has built in.
using System;
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;
using Npgsql;

namespace SqlServerStandIn
{
    public class SqlConnection : IDisposable
    {
        internal readonly NpgsqlConnection Npgsql;

        public SqlConnection(string connectionString)
        {
            Npgsql = new NpgsqlConnection(ToNpgsql(connectionString));
        }

        public ConnectionState State => Npgsql.State;

        public void Open() => Npgsql.Open();

        public Task OpenAsync() => Npgsql.OpenAsync();

        public void Close() => Npgsql.Close();

        public void Dispose() => Npgsql.Dispose();

        /// <summary>Maps SQL Server's keywords to Npgsql's; a named instance or ",port" after the server is kept apart.</summary>
        internal static string ToNpgsql(string connectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var target = new NpgsqlConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                string value = source[key].ToString();
                switch (key.ToLowerInvariant())
                {
                    case "server": case "data source": case "address": case "addr": case "network address":
                        value = value.Replace("tcp:", "").Split('\\')[0];
                        var parts = value.Split(',');
                        target.Host = parts[0] == "." || parts[0] == "(local)" ? "localhost" : parts[0];
                        if (parts.Length > 1) target.Port = int.Parse(parts[1]);
                        break;
                    case "database": case "initial catalog":
                        target.Database = value;
                        break;
                    case "user id": case "uid": case "user":
                        target.Username = value;
                        break;
                    case "password": case "pwd":
                        target.Password = value;
                        break;
                    case "connect timeout": case "connection timeout": case "timeout":
                        target.Timeout = int.Parse(value);
                        break;
                }
            }
            return target.ConnectionString;
        }
    }
}
