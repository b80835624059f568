// Stand-in for System.Data.SqlClient.SqlCommand: runs the command's T-SQL on PostgreSQL through Npgsql.
// A batch without control flow is rewritten (TSql.Rewrite) and sent whole; a batch with DECLARE, SET @v,
// IF ... ELSE, BEGIN/END, EXEC('...') or EXEC sp_executesql is run here statement by statement, T-SQL
// variables being passed on as parameters and conditions asked of the server.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// Unlike SqlClient's SqlCommand, which sends every batch to SQL Server, this one hands a plain
    /// batch to PostgreSQL through Npgsql and steps through a control-flow batch itself, and only
    /// ExecuteNonQuery can take the latter. ExecuteScalar and ExecuteReader throw on it instead,
    /// the async methods do their work before returning, and Dispose frees nothing.
    /// </summary>
    public class SqlCommand : IDisposable
    {
        private static readonly Regex Token = new Regex("@?@?[A-Za-z_#][\\w#$@]*|\u0001\\d+\u0001|\\d+(\\.\\d+)?|\\S");
        private static readonly HashSet<string> Starters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "IF", "DECLARE", "BEGIN", "EXEC", "EXECUTE", "PRINT", "RETURN", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "TRUNCATE" };

        private readonly Dictionary<string, object> _variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private List<string> _literals;
        private string _masked;
        private List<Match> _tokens;
        private int _affected;

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public SqlConnection Connection { get; set; }
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public int ExecuteNonQuery()
        {
            if (!Prepare()) return Npgsql(_masked).ExecuteNonQuery();
            _affected = 0;
            _variables.Clear();
            for (int i = 0; i < _tokens.Count;) i = Statement(i, true);
            return _affected;
        }

        public object ExecuteScalar()
        {
            // SqlClient returns the first column of the first row of any batch, while here a batch
            // with IF, DECLARE, BEGIN, EXEC or SET @variable at its top level throws
            // NotSupportedException.
            if (Prepare()) throw new NotSupportedException("SQL Server stand-in: a scalar from a batch with control flow");
            return SqlDataReader.ToSqlServer(Npgsql(_masked).ExecuteScalar());
        }

        public SqlDataReader ExecuteReader()
        {
            if (Prepare()) throw new NotSupportedException("SQL Server stand-in: rows from a batch with control flow");
            return new SqlDataReader(Npgsql(_masked).ExecuteReader());
        }

        /// <summary>
        /// The command runs synchronously on the calling thread, and its result or exception is
        /// then wrapped in an already finished task, unlike SqlClient, which runs the command
        /// asynchronously.
        /// </summary>
        public Task<int> ExecuteNonQueryAsync() => AsTask(ExecuteNonQuery);

        public Task<SqlDataReader> ExecuteReaderAsync() => AsTask(ExecuteReader);

        public void Dispose() { }

        private static Task<T> AsTask<T>(Func<T> run)
        {
            try { return Task.FromResult(run()); }
            catch (Exception ex) { return Task.FromException<T>(ex); }
        }

        /// <summary>Masks the text and tells whether it holds control flow at its top level.</summary>
        private bool Prepare()
        {
            _literals = new List<string>();
            _masked = TSql.Mask(CommandText, _literals);
            _tokens = Token.Matches(_masked).Cast<Match>().ToList();
            int depth = 0;
            for (int i = 0; i < _tokens.Count; i++)
            {
                string t = _tokens[i].Value;
                if (t == "(") depth++;
                else if (t == ")") depth--;
                else if (depth == 0 && (Is(i, "IF", "DECLARE", "BEGIN", "EXEC", "EXECUTE") || IsSetVariable(i))) return true;
            }
            return false;
        }

        private NpgsqlCommand Npgsql(string masked)
        {
            var command = new NpgsqlCommand(TSql.Unmask(TSql.Rewrite(masked), _literals), Connection.Npgsql);
            foreach (var parameter in Parameters)
                command.Parameters.Add(parameter.ToNpgsql());
            foreach (var variable in _variables)
                command.Parameters.Add(new NpgsqlParameter(variable.Key, variable.Value));
            return command;
        }

        private object Evaluate(string maskedExpression) =>
            Npgsql("SELECT " + maskedExpression).ExecuteScalar();

        /// <summary>Runs (or, when <paramref name="run"/> is false, only passes over) the statement at token i.</summary>
        private int Statement(int i, bool run)
        {
            while (i < _tokens.Count && _tokens[i].Value == ";") i++;
            if (i >= _tokens.Count) return i;
            if (Is(i, "BEGIN"))
            {
                for (i++; i < _tokens.Count && !Is(i, "END");) i = _tokens[i].Value == ";" ? i + 1 : Statement(i, run);
                return i + 1;
            }
            int end = End(i + 1, i);
            string body = Slice(i + 1, end);
            if (Is(i, "IF"))
            {
                bool condition = run && Evaluate("CASE WHEN " + body + " THEN 1 ELSE 0 END").Equals(1);
                i = Statement(end, run && condition);
                while (i < _tokens.Count && _tokens[i].Value == ";") i++;
                return Is(i, "ELSE") ? Statement(i + 1, run && !condition) : i;
            }
            if (!run) return end;
            if (Is(i, "DECLARE"))
                foreach (var declaration in TSql.SplitTopLevel(body, ','))
                {
                    var m = Regex.Match(declaration, @"^\s*@(\w+)[^=]*(=(.*))?$", RegexOptions.Singleline);
                    _variables[m.Groups[1].Value] = m.Groups[2].Success ? Evaluate(m.Groups[3].Value) : DBNull.Value;
                }
            else if (IsSetVariable(i))
            {
                var m = Regex.Match(body, @"^\s*@(\w+)\s*=(.*)$", RegexOptions.Singleline);
                _variables[m.Groups[1].Value] = Evaluate(m.Groups[2].Value);
            }
            else if (Is(i, "EXEC", "EXECUTE"))
            {
                // sp_executesql runs its first argument with the command's parameters: the calls pass
                // each value on under its own name.
                string statement = Is(i + 1, "sp_executesql") ? TSql.SplitTopLevel(Slice(i + 2, end), ',')[0] : body;
                var batch = new SqlCommand((string)Evaluate("CAST(" + statement + " AS text)"), Connection);
                batch.Parameters.AddRange(Parameters);
                _affected += Math.Max(0, batch.ExecuteNonQuery());
            }
            else _affected += Math.Max(0, Npgsql(Slice(i, end)).ExecuteNonQuery());
            return end;
        }

        /// <summary>Index of the token that ends the statement begun at token <paramref name="first"/>.</summary>
        private int End(int i, int first)
        {
            int depth = 0, cases = 0;
            for (; i < _tokens.Count; i++)
            {
                string t = _tokens[i].Value;
                if (t == "(") depth++;
                else if (t == ")") depth--;
                else if (depth != 0) continue;
                else if (t == ";" || Is(i, "ELSE") && cases == 0) return i;
                else if (Is(i, "CASE")) cases++;
                else if (Is(i, "END") && cases-- == 0) return i;
                else if (Starters.Contains(t) || IsSetVariable(i)) return i;
                else if (Is(i, "SELECT") && !Is(first, "INSERT", "WITH", "CREATE", "ALTER") && !Is(i - 1, "UNION", "ALL", "EXCEPT", "INTERSECT")) return i;
            }
            return i;
        }

        private bool IsSetVariable(int i) => Is(i, "SET") && i + 1 < _tokens.Count && _tokens[i + 1].Value.StartsWith("@");

        private bool Is(int i, params string[] words) =>
            i >= 0 && i < _tokens.Count && words.Any(w => string.Equals(_tokens[i].Value, w, StringComparison.OrdinalIgnoreCase));

        private string Slice(int from, int to)
        {
            int start = from < _tokens.Count ? _tokens[from].Index : _masked.Length;
            int stop = to < _tokens.Count ? _tokens[to].Index : _masked.Length;
            return _masked.Substring(start, Math.Max(0, stop - start));
        }
    }
}
