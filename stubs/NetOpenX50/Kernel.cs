// Stand-in for the ERP's COM API NetOpenX50 (the ERP's own library is not to be had here): the members the
// plug-in calls, as plain classes. A company session (Sirket) reaches the company database through the SQL
// Server stand-in; the server is the setting SQLSERVER_STANDIN_SERVER (an environment variable, this machine
// when unset), the database and login are the ones yeniSirketWithToken is given. Each saved document gets
// its number and ENTEGREFKEY and is written into the ERP tables that the plug-in reads it back from
// (stubs/SqlServer/erp-schema.sql); no ERP rules beyond that.
using System;
using System.Threading;
using SqlServerStandIn;

namespace NetOpenX50
{
    public enum TVTTipi { vtMSSQL }

    public class Kernel
    {
        /// <summary>The host's trusted-app key that the ERP asks of its API's callers; kept as given.</summary>
        public string HashCode { get; set; }

        public string Version => typeof(Kernel).Assembly.GetName().Version.ToString();

        public Sirket yeniSirketWithToken(TVTTipi vtTipi, string dbName, string dbUser, string dbPassword, string erpUser,
            string erpPassword, string ssoToken, int branch, bool useToken) => new Sirket(dbName, dbUser, dbPassword);

        public NetRS yeniNetRS(Sirket sirket) => new NetRS(sirket);

        public Dekomas yeniDekomas(Sirket sirket) => new Dekomas(sirket);

        public BankaHavaleEftVirman yeniBankaHavaleEftVirman(Sirket sirket, TBankaHavaleEftTip tip, int cB, string netHesKodu) =>
            new BankaHavaleEftVirman(sirket, tip, cB, netHesKodu);

        public DekCekSen yeniCSDekont(Sirket sirket, TDekCSTip tip) => new DekCekSen(sirket);

        public Kasa yeniKasa(Sirket sirket) => new Kasa(sirket);

        public FisAna yeniFis(Sirket sirket) => new FisAna(sirket);

        /// <summary>Frees the ERP's native library; the stand-in holds none.</summary>
        public void FreeDorlevelLibrary() { }
    }

    /// <summary>A company session: the company database it works on.</summary>
    public class Sirket
    {
        private static int _sessions;
        internal readonly string Connection;

        internal Sirket(string dbName, string dbUser, string dbPassword)
        {
            var server = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_SERVER") ?? "localhost";
            Connection = $"Server={server};Database={dbName};User Id={dbUser};Password={dbPassword}";
            using (var conn = new SqlConnection(Connection)) conn.Open();
            DBSessionId = Interlocked.Increment(ref _sessions);
        }

        public int DBSessionId { get; }

        /// <summary>Runs a statement with its values as @0, @1, ... parameters.</summary>
        internal int Execute(string sql, params object[] values)
        {
            using (var conn = new SqlConnection(Connection))
            using (var cmd = Command(conn, sql, values))
                return cmd.ExecuteNonQuery();
        }

        internal object Scalar(string sql, params object[] values)
        {
            using (var conn = new SqlConnection(Connection))
            using (var cmd = Command(conn, sql, values))
                return cmd.ExecuteScalar();
        }

        internal static SqlCommand Command(SqlConnection conn, string sql, object[] values)
        {
            conn.Open();
            var cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>The next number of a document series: the highest numeric one in the table, plus one.</summary>
        internal string NextNumber(string table, string column) =>
            (Convert.ToInt64(Scalar($"SELECT ISNULL(MAX(CAST({column} AS BIGINT)), 0) FROM {table} WHERE ISNUMERIC({column}) = 1")) + 1)
            .ToString("D15");

        internal static string NewEntegrefkey() => Guid.NewGuid().ToString("N").Substring(0, 24).ToUpperInvariant();

        /// <summary>A bank account movement (TBLBNKHESTRA) of a saved document.</summary>
        internal void BankMovement(string entegrefkey, string netHesKodu, string ba, double tutar, int dovizTipi, double dovizTutar,
            DateTime tarih, string belgeNo, string aciklama, int? harTuru) =>
            Execute("INSERT INTO TBLBNKHESTRA (ENTEGREFKEY, NETHESKODU, BA, TUTAR, DOVIZTIPI, DOVIZTUTAR, TARIH, BELGENO, ACIKLAMA, HARTURU) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                entegrefkey, netHesKodu, ba, tutar, dovizTipi, dovizTutar, tarih, belgeNo, aciklama, harTuru);

        /// <summary>The bank log line (TBLBNKLOGTRA) of a saved document's bank movement.</summary>
        internal void BankLog(string entegrefkey, string referansNo, string netHesKodu, string ba, DateTime tarih, double tutar,
            int dovizTipi, double dovizTutar, string aciklama) =>
            Execute("INSERT INTO TBLBNKLOGTRA (ENTEGREFKEY, REFERANSNO, NETHESKODU, BA, BNKOPTARIH, TUTAR, DOVIZTIPI, DOVIZTUTAR, ACIKLAMA) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                entegrefkey, referansNo, netHesKodu, ba, tarih, tutar, dovizTipi, dovizTutar, aciklama);
    }
}
