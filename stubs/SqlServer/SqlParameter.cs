// Stand-in for System.Data.SqlClient.SqlParameter and SqlParameterCollection: the names and values a
// command is given, handed on to Npgsql when it runs (an enum goes as its number, as SQL Server takes it; a
// string goes untyped, so the server reads it as the type it is compared with or stored in, as SQL Server does).
using System;
using System.Collections.Generic;
using System.Data;
using Npgsql;

namespace SqlServerStandIn
{
    public class SqlParameter
    {
        public string ParameterName { get; set; }
        public SqlDbType SqlDbType { get; set; }
        public object Value { get; set; }

        internal NpgsqlParameter ToNpgsql()
        {
            object value = Value is Enum e ? Convert.ChangeType(e, e.GetTypeCode()) : Value;
            var parameter = new NpgsqlParameter(ParameterName.TrimStart('@'), value);
            if (value is string) parameter.NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Unknown;
            return parameter;
        }
    }

    public class SqlParameterCollection : List<SqlParameter>
    {
        public SqlParameter AddWithValue(string parameterName, object value)
        {
            var parameter = new SqlParameter { ParameterName = parameterName, Value = value };
            Add(parameter);
            return parameter;
        }

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType)
        {
            var parameter = new SqlParameter { ParameterName = parameterName, SqlDbType = sqlDbType };
            Add(parameter);
            return parameter;
        }
    }
}
