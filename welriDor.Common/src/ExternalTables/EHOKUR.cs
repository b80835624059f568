/*
 * Makes sure a view dbo.EHOKUR exists in the connection's database, showing the rows of
 * DORLEVEL.dbo.KUR plus one fixed TL row. The check and the creation run once, in the constructor
 * of a lock-guarded singleton, so the first Instance call makes the database round trips.
 * DorlevelKurModel mirrors the view's four column names.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using welriDor.Common.Models.Enums;

namespace welriDor.Common.ExternalTables
{
    public class EHOKUR
    {
        private static EHOKUR _instance = null;
        private static readonly object lockObject = new object();
        private readonly string _connectionString;
        private readonly Log _log;

        /// <summary>
        /// The first caller's connection string and log are kept, and later calls get the same
        /// instance with their arguments ignored. If the constructor throws, _instance stays null
        /// and the next call tries again.
        /// </summary>
        public static EHOKUR Instance(string connectionString, Log log)
        {
            lock (lockObject)
            {
                if (_instance == null)
                    _instance = new EHOKUR(connectionString, log);
                return _instance;
            }
        }

        private EHOKUR(string connectionString, Log log)
        {
            _connectionString = connectionString;
            _log = log;
            CreateTable();
        }

      private void CreateTable()
        {
            bool viewExists = false;
            // This existence check sits outside the try, so a failure to connect or query here
            // propagates out of the constructor instead of being logged.
            using (SqlConnection checkConn = new SqlConnection(_connectionString))
            {
                checkConn.Open();
                using (SqlCommand command = new SqlCommand(@"SELECT 1 TABLE_NAME FROM INFORMATION_SCHEMA.VIEWS WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = 'EHOKUR'", checkConn))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            viewExists = true;
                            break;
                        }
                    }
                }
            }

            if (!viewExists)
            {
                var sb = new StringBuilder();
                sb.Append("CREATE VIEW [dbo].[EHOKUR] ");
                sb.Append("AS ");
                // The UNION ALL adds a fixed TL row with SIRA 0 and BIRIM 1, so the local currency
                // can be found next to the rows read from DORLEVEL.dbo.KUR.
                sb.Append("WITH KUR AS (SELECT        SIRA, BIRIM, ISIM, NETSISSIRA ");
                // DORLEVEL.dbo.KUR is a three-part name, so that database must be reachable
                // through this same connection when the view is created and queried.
                sb.Append("FROM            DORLEVEL.dbo.KUR AS KUR_2 ");
                sb.Append("UNION ALL ");
                sb.Append("SELECT        '0' AS Expr1, '1' AS Expr2, 'TL' AS Expr3, 0 AS Expr4) ");
                sb.Append(" SELECT        SIRA, BIRIM, ISIM, NETSISSIRA ");
                sb.Append("FROM            KUR AS KUR_1 ");


                try
                {
                    using (SqlConnection connection = new SqlConnection(_connectionString))
                    {
                        connection.Open();
                        using (SqlCommand command = new SqlCommand(sb.ToString(), connection))
                        {
                            command.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed CREATE VIEW is logged at Info level and swallowed, so construction
                    // still completes and the view stays missing for the rest of the process.
                    _log.Write("Error while creating table EHOKUR. Exception: " + ex.Message, LogStatus.Info, "CreateTable");
                }
            }


        }
    }

    public class DorlevelKurModel
    {
        public int SIRA { get; set; }
        public int BIRIM { get; set; }
        public string ISIM { get; set; }
        public int NETSISSIRA { get; set; }
    }
}
