/*
 * Keeps rows keyed by UniqueId in a voucher table, named WELRIDOR_VOUCHERTYPE unless the first
 * caller passes another name. Each row holds a voucher type, status, payment-check flag, currency
 * rate and ERP fiche number. The lock-guarded singleton creates the table when it is first built,
 * then adds the later columns to older tables, blocking on each async step. InsertTable and
 * InsertTableAsync update the row when the UniqueId exists and insert it otherwise, and each Get
 * method reads from the first matching row. Every method opens its own connection, and failures
 * are logged and swallowed, so readers fall back to null, false, 0 or an empty string.
 */
using welriDor.Common.Models.Enums;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Threading.Tasks;

namespace welriDor.Common.ExternalTables
{
    public class VoucherType
    {
        private static VoucherType _instance = null;
        private static readonly object lockObject = new object();
        private readonly string _connectionString;
        private readonly string _tableName;

        private readonly Log _log;
        /// <summary>
        /// _posLog receives the errors of the two ErpFicheNo readers; every other method writes to
        /// _log.
        /// </summary>
        private readonly PosLog _posLog;

        /// <summary>
        /// tableName only takes effect on the first call. After that, the existing instance is
        /// returned whatever name, connection string or logs are passed.
        /// </summary>
        public static VoucherType Instance(string connectionString, Log log, PosLog posLog, string tableName = "WELRIDOR_VOUCHERTYPE")
        {
            lock (lockObject)
            {
                if (_instance == null)
                    _instance = new VoucherType(connectionString, tableName, log, posLog);
                return _instance;
            }
        }

        private VoucherType(string connectionString, string tableName, Log log, PosLog posLog)
        {
            _connectionString = connectionString;
            _tableName = tableName;
            _log = log;
            _posLog = posLog;
            // CreateTableAsync must finish before the column additions, which alter the table it
            // makes. Wait() blocks the constructor's thread, and the awaits inside use
            // ConfigureAwait(false), so their continuations do not need that blocked thread's
            // context. Database errors are caught inside each step, so Wait returns and
            // construction goes on.
            CreateTableAsync().Wait();
            // Each addition only acts when the column is missing, which is the case for tables
            // built before that column existed; a freshly created table already has all four, so
            // these calls change nothing. When a column is added, every existing row gets its
            // default, for example Status becomes (int)DataStatus.Paired and ErpFicheNo an empty
            // string.
            AddNewColumnAsync("Status", "INT", (int)DataStatus.Paired).Wait();
            AddNewColumnAsync("CurrencyRate", "FLOAT", 0).Wait();
            AddNewColumnAsync("IsCreatePaymentCheckEnabled", "bit", false).Wait();
            AddNewColumnAsync("ErpFicheNo", "varchar(100)", "").Wait();
        }

        private async Task CreateTableAsync()
        {
            var sb = new StringBuilder();
            // The check uses the table name alone, in any schema, and skips creation when that
            // name is found.
            sb.AppendLine("IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '" + _tableName + "') ");
            sb.AppendLine("CREATE TABLE " + _tableName + "( ");
            sb.AppendLine("Id INT IDENTITY(1,1) PRIMARY KEY, ");
            sb.AppendLine("UniqueId VARCHAR(255), ");
            sb.AppendLine("VoucherType INT, ");
            sb.AppendLine("CreateDate DATETIME, ");
            sb.AppendLine("Status INT, ");
            sb.AppendLine("IsCreatePaymentCheckEnabled bit, ");
            sb.AppendLine("CurrencyRate FLOAT, ");
            sb.AppendLine("ErpFicheNo varchar(100) ");
            sb.AppendLine(")");

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        await conn.OpenAsync().ConfigureAwait(false);
                    using (SqlCommand comm = new SqlCommand(sb.ToString(), conn))
                    {
                        await comm.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Creation errors are logged at Info and swallowed; the column additions that
                // follow then fail and log in turn if the table is still missing.
                _log.Write("Error while creating table " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "CreateTableAsync");
            }
        }

        /// <summary>
        /// Upserts by UniqueId: when a row exists, all six values and CreateDate are overwritten on
        /// every matching row, otherwise one row is inserted. Optional arguments left out overwrite
        /// stored values too, so InsertTable("A", 2, 1) on a row with CurrencyRate 5.3 sets the
        /// rate back to 0 and ErpFicheNo to an empty string.
        /// </summary>
        public void InsertTable(string uniqueId, int voucherType, int status, bool IsCreatePaymentCheckEnabled = false ,double currencyRate = 0, string erpFicheNo = "")
        {
            // CreateDate uses the database server's clock and is reset on every update, so it
            // records the last write rather than the first.
            string query = @"
                            DECLARE @currentDate DATETIME
                            SET @currentDate = GETDATE()
                            IF EXISTS
                            (
                                SELECT *
                                FROM " + _tableName + @"
                                WHERE UniqueId = @uniqueId
                            )
                            BEGIN
                                UPDATE " + _tableName + @"
                                SET VoucherType = @voucherType,
                                    CreateDate = @currentDate,
                                    Status = @status,
                                    IsCreatePaymentCheckEnabled = @IsCreatePaymentCheckEnabled,
                                    CurrencyRate = @currencyRate,
                                    ErpFicheNo = @erpFicheNo
		                            WHERE UniqueId = @uniqueId
                            END;
                            ELSE
                            BEGIN
                                INSERT INTO " + _tableName + @"
                                (
                                    UniqueId,
                                    VoucherType,
                                    CreateDate,
                                    Status,
                                    IsCreatePaymentCheckEnabled,
                                    CurrencyRate,
                                    ErpFicheNo
                                )
                                VALUES
                                (@uniqueId, @voucherType, @currentDate, @status, @IsCreatePaymentCheckEnabled,@currencyRate, @erpFicheNo);
                            END";

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    using (SqlCommand comm = new SqlCommand(query, conn))
                    {
                        comm.Parameters.AddWithValue("uniqueId", uniqueId);
                        comm.Parameters.AddWithValue("voucherType", voucherType);
                        comm.Parameters.AddWithValue("status", status);
                        comm.Parameters.AddWithValue("IsCreatePaymentCheckEnabled", IsCreatePaymentCheckEnabled);
                        comm.Parameters.AddWithValue("currencyRate", currencyRate);
                        comm.Parameters.AddWithValue("erpFicheNo", erpFicheNo);
                        comm.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at Info and not rethrown, so the caller gets no sign that
                // the row was not written.
                _log.Write("Error while inserting value to " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "InsertTable");
            }
        }

        /// <summary>
        /// Touches only VoucherType, CreateDate and Status. An update keeps the stored flag, rate
        /// and fiche number, while a new row leaves them NULL. The readers then fall back:
        /// GetCurrencyRate's cast fails and it returns 0, the payment-check read returns false, and
        /// the fiche-number reads return an empty string.
        /// </summary>
        public async Task InsertTableAsync(string uniqueId, int voucherType, int status)
        {
            string query = @"
                            DECLARE @currentDate DATETIME
                            SET @currentDate = GETDATE()
                            IF EXISTS
                            (
                                SELECT *
                                FROM " + _tableName + @"
                                WHERE UniqueId = @uniqueId
                            )
                            BEGIN
                                UPDATE " + _tableName + @"
                                SET VoucherType = @voucherType,
                                    CreateDate = @currentDate,
                                    Status = @status
		                            WHERE UniqueId = @uniqueId
                            END;
                            ELSE
                            BEGIN
                                INSERT INTO " + _tableName + @"
                                (
                                    UniqueId,
                                    VoucherType,
                                    CreateDate,
                                    Status 
                                )
                                VALUES
                                (@uniqueId, @voucherType, @currentDate, @status);
                            END";

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        await conn.OpenAsync();

                    using (SqlCommand comm = new SqlCommand(query, conn))
                    {
                        comm.Parameters.AddWithValue("uniqueId", uniqueId);
                        comm.Parameters.AddWithValue("voucherType", voucherType);
                        comm.Parameters.AddWithValue("status", status);
                        await comm.ExecuteNonQueryAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while inserting value to " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "InsertTableAsync");
            }
        }

        /// <summary>
        /// Returns null when no row matches, when the stored VoucherType is NULL (the cast throws
        /// and is caught), or when the query fails.
        /// </summary>
        public int? GetVoucherType(string uniqueId)
        {
            int? voucherType = null;
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    using (SqlCommand comm = new SqlCommand("SELECT TOP 1 VoucherType FROM " + _tableName + " WHERE UniqueId = @uniqueId", conn))
                    {
                        // A null uniqueId is sent as an empty string, so it only matches rows
                        // stored with an empty UniqueId.
                        comm.Parameters.AddWithValue("uniqueId", uniqueId ?? string.Empty);
                        using (SqlDataReader r = comm.ExecuteReader())
                        {
                            // TOP 1 limits the loop to at most one row, so the while acts as a
                            // single if.
                            while (r.Read())
                            {
                                voucherType = (int)r["VoucherType"];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while getting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "GetVoucherType");
            }
            return voucherType;
        }

        /// <summary>
        /// Async twin of GetVoucherType with the same null results; its continuations do not resume
        /// on the caller's context.
        /// </summary>
        public async Task<int?> GetVoucherTypeAsync(string uniqueId)
        {
            int? voucherType = null;
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        await conn.OpenAsync().ConfigureAwait(false);
                    using (SqlCommand comm = new SqlCommand("SELECT TOP 1 VoucherType FROM " + _tableName + " WHERE UniqueId = @uniqueId", conn))
                    {
                        comm.Parameters.AddWithValue("uniqueId", uniqueId ?? string.Empty);
                        using (SqlDataReader r = await comm.ExecuteReaderAsync().ConfigureAwait(false))
                        {
                            while (await r.ReadAsync().ConfigureAwait(false))
                            {
                                voucherType = (int)r["VoucherType"];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while getting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "GetVoucherTypeAsync");
            }
            return voucherType;
        }

        /// <summary>
        /// Unlike the other readers, this one orders by Id descending, so when several rows share a
        /// UniqueId the one inserted last wins. A missing row, a NULL flag or an error all give
        /// false.
        /// </summary>
        public bool GetVoucherTypePaymentCheckEnabled(string uniqueId)
        {
            bool paymentCheckEnabled = false;
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    using (SqlCommand comm = new SqlCommand("SELECT TOP 1 IsCreatePaymentCheckEnabled FROM " + _tableName + " WHERE UniqueId = @uniqueId order by Id desc", conn))
                    {
                        comm.Parameters.AddWithValue("uniqueId", uniqueId ?? string.Empty);
                        using (SqlDataReader r = comm.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                // The column is SQL bit, which SqlClient returns as bool, matching
                                // the cast.
                                paymentCheckEnabled = (bool)r["IsCreatePaymentCheckEnabled"];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while getting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "GetVoucherTypePaymentCheckEnabled");
            }
            return paymentCheckEnabled;
        }

        /// <summary>
        /// Returns null for no row, a NULL Status or a failure, and null does not tell these cases
        /// apart.
        /// </summary>
        public int? GetVoucherStatus(string uniqueId)
        {
            int? status = null;
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    using (SqlCommand comm = new SqlCommand("SELECT TOP 1 Status FROM " + _tableName + " WHERE UniqueId = @uniqueId", conn))
                    {
                        comm.Parameters.AddWithValue("uniqueId", uniqueId ?? string.Empty);
                        using (SqlDataReader r = comm.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                status = (int)r["Status"];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while getting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "GetVoucherStatus");
            }
            return status;
        }

        /// <summary>
        /// FLOAT reads back as double, which is what the cast expects. The method returns 0 for no
        /// row, a NULL rate or a failure, the same as a stored rate of 0.
        /// </summary>
        public double GetCurrencyRate(string uniqueId)
        {
            double currencyRate = 0;
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    using (SqlCommand comm = new SqlCommand("SELECT TOP 1 CurrencyRate FROM " + _tableName + " WHERE UniqueId = @uniqueId", conn))
                    {
                        comm.Parameters.AddWithValue("uniqueId", uniqueId ?? string.Empty);
                        using (SqlDataReader r = comm.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                currencyRate = (double)r["CurrencyRate"];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while getting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "GetCurrencyRate");
            }
            return currencyRate;
        }

        private async Task AddNewColumnAsync<T>(string columnName, string columnType, T defaultValue)
        {
            string query = @"
                            IF COL_LENGTH('" + _tableName + "', '" + columnName + @"') IS NULL
                            BEGIN
                                BEGIN
                                ALTER TABLE " + _tableName + " ADD " + columnName + " " + columnType + @";
                                END
                                BEGIN
                                EXEC sp_executesql N'UPDATE " + _tableName + " SET " + columnName + @" = @defaultValue', N'@defaultValue " + columnType + @"', @defaultValue = @defaultValue;
                                END
                            END";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        await conn.OpenAsync().ConfigureAwait(false);
                    using (SqlCommand comm = new SqlCommand(query, conn))
                    {
                        // The default goes to the UPDATE as a parameter of the column's type, so a
                        // bool is sent as bit and an empty string stays a value.
                        comm.Parameters.AddWithValue("defaultValue", defaultValue);
                        await comm.ExecuteNonQueryAsync().ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged at Info and swallowed, so a failed addition leaves the column
                // missing and the constructor carries on.
                _log.Write("Error while adding new column " + columnName + " " + columnType + " to table " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "AddNewColumnAsync");
            }
        }
        /// <summary>
        /// Returns the first matching row's ErpFicheNo, or an empty string for no row, a NULL value
        /// (DBNull.ToString() is empty) or a failure.
        /// </summary>
        public string GetErpFicheNo(string uniqueId)
        {
            string erpFicheNo = string.Empty;
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    using (SqlCommand comm = new SqlCommand("SELECT TOP 1 ErpFicheNo FROM " + _tableName + " WHERE UniqueId = @uniqueId", conn))
                    {
                        comm.Parameters.AddWithValue("uniqueId", uniqueId ?? string.Empty);
                        using (SqlDataReader r = comm.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                erpFicheNo = r["ErpFicheNo"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _posLog.Write("Error while getting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "GetErpFicheNo");
            }
            return erpFicheNo;
        }
        /// <summary>
        /// voucherTransferType starts at 3 and keeps that value when no row matches or the query
        /// fails. Because the fiche number is read before the type, a row with a NULL VoucherType
        /// returns its fiche number while the failed cast leaves the type at 3.
        /// </summary>
        public string GetErpFicheNoTiger(string uniqueId, out int voucherTransferType)
        {
            string erpFicheNo = string.Empty;
            voucherTransferType = 3;

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    // Both values come from the same single row, so the returned fiche number and
                    // type belong together.
                    using (SqlCommand comm = new SqlCommand("SELECT TOP 1 ErpFicheNo, VoucherType FROM " + _tableName + " WHERE UniqueId = @uniqueId", conn))
                    {
                        comm.Parameters.AddWithValue("uniqueId", uniqueId ?? string.Empty);
                        using (SqlDataReader r = comm.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                erpFicheNo = r["ErpFicheNo"].ToString();
                                voucherTransferType = (int)r["VoucherType"];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _posLog.Write("Error while getting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Info, "GetErpFicheNoTiger");
            }

            return erpFicheNo;
        }
    }
}
