// Stand-in for the ERP's COM API NetOpenX50 (see Kernel.cs): NetRS, the record set that runs the caller's
// SQL on the company database through the SQL Server stand-in.
using System;
using System.Globalization;
using SqlServerStandIn;

namespace NetOpenX50
{
    public class NetRS
    {
        private readonly Sirket _sirket;
        private SqlConnection _connection;
        private SqlDataReader _reader;

        internal NetRS(Sirket sirket)
        {
            _sirket = sirket;
        }

        /// <summary>Opens the rows of a query, on the first one; the rows are read as the cursor moves.</summary>
        public void Ac(string sql)
        {
            Close();
            _connection = new SqlConnection(_sirket.Connection);
            _reader = Sirket.Command(_connection, sql, new object[0]).ExecuteReader();
            SonrakiK();
        }

        /// <summary>Runs a statement that returns no rows.</summary>
        public void Calistir(string sql) => _sirket.Execute(sql);

        public bool EOF => _reader == null;

        /// <summary>Moves to the next row; past the last one the record set is at EOF and closed.</summary>
        public void SonrakiK()
        {
            if (_reader != null && !_reader.Read()) Close();
        }

        public Field FieldByName(string name) => new Field(_reader[name]);

        private void Close()
        {
            _reader?.Dispose();
            _connection?.Dispose();
            _reader = null;
            _connection = null;
        }
    }

    /// <summary>A column of the current row.</summary>
    public class Field
    {
        private readonly object _value;

        internal Field(object value)
        {
            _value = value;
        }

        /// <summary>The value as text in the machine's culture; empty for NULL.</summary>
        public string AsString => _value == null || _value is DBNull ? "" : Convert.ToString(_value, CultureInfo.CurrentCulture);

        public int AsInteger => _value == null || _value is DBNull ? 0 : Convert.ToInt32(_value);
    }
}
