// Stand-in for System.Data.SqlClient.SqlDataReader over Npgsql's reader. Values come back in SQL Server's
// types where PostgreSQL's differ: a bigint from COUNT/SUM of ints comes back as int when it fits.
using System;
using System.Threading.Tasks;
using Npgsql;

namespace SqlServerStandIn
{
    public class SqlDataReader : IDisposable
    {
        private readonly NpgsqlDataReader _reader;

        internal SqlDataReader(NpgsqlDataReader reader)
        {
            _reader = reader;
        }

        public object this[string name] => GetValue(_reader.GetOrdinal(name));

        public object this[int i] => GetValue(i);

        public object GetValue(int i) => ToSqlServer(_reader.GetValue(i));

        public int GetOrdinal(string name) => _reader.GetOrdinal(name);

        public bool IsDBNull(int i) => _reader.IsDBNull(i);

        public bool HasRows => _reader.HasRows;

        public bool Read() => _reader.Read();

        public Task<bool> ReadAsync() => _reader.ReadAsync();

        public void Close() => _reader.Close();

        public void Dispose() => _reader.Dispose();

        internal static object ToSqlServer(object value)
        {
            return value is long l && l >= int.MinValue && l <= int.MaxValue ? (int)l : value;
        }
    }
}
