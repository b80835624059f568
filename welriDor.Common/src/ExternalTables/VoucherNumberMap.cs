/*
 * Keeps the table WELRIDOR_VOUCHERNUMBERMAP, which links a BankMWUniqueId to an ErpUniqueId for a
 * given voucher type and type detail. The lock-guarded singleton creates the table the first time
 * it is built. After that, InsertTable appends links, the two Get methods look up an ErpUniqueId
 * from a BankMWUniqueId, and DeleteFromTable removes links by ErpUniqueId. Each call opens its own
 * connection and disposes it when done. Failures are written to the log, and only
 * GetVoucherNumberMap also rethrows.
 */
using welriDor.Common.Models.Enums;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace welriDor.Common.ExternalTables
{
    public class VoucherNumberMap
    {
        private static VoucherNumberMap _instance = null;
        private static readonly object lockObject = new object();
        private readonly string _connectionString;
        private readonly string _tableName;

        private readonly Log _log;

        /// <summary>
        /// Only the first call's arguments are used; later calls return the existing instance.
        /// </summary>
        public static VoucherNumberMap Instance(string connectionString, Log log)
        {
            lock (lockObject)
            {
                if (_instance == null)
                    _instance = new VoucherNumberMap(connectionString, log);
                return _instance;
            }
        }

        private VoucherNumberMap(string connectionString, Log log)
        {
            _connectionString = connectionString;
            _tableName = "WELRIDOR_VOUCHERNUMBERMAP";
            _log = log;
            CreateTable();
        }

        private void CreateTable()
        {
            var sb = new StringBuilder();
            // IF NOT EXISTS lets this statement run on every start-up without error when the table
            // is already there. It matches on the table name alone, in any schema.
            sb.AppendLine("IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '" + _tableName + "') ");
            sb.AppendLine("CREATE TABLE " + _tableName + "( ");
            // Apart from the identity key, every column allows NULL and nothing is unique, so the
            // same link can be stored more than once.
            sb.AppendLine("Id INT IDENTITY(1,1) PRIMARY KEY, ");
            sb.AppendLine("BankMWUniqueId VARCHAR(255), ");
            sb.AppendLine("ErpUniqueId VARCHAR(255), ");
            sb.AppendLine("VoucherType INT, ");
            sb.AppendLine("VoucherTypeDetail INT, ");
            sb.AppendLine("CreateDate DATETIME ");
            sb.AppendLine(")");

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    using (SqlCommand comm = new SqlCommand(sb.ToString(), conn))
                    {
                        comm.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // Creation errors are logged and swallowed, so the instance is still built, and
                // later calls fail on their own if the table is missing.
                _log.Write("Error while creating table " + _tableName + ". Exception: " + ex.Message, LogStatus.Error, "CreateTable");
            }
        }

        /// <summary>
        /// Appends a row on every call without looking for an existing link, so inserting the same
        /// triple twice leaves two rows.
        /// </summary>
        public void InsertTable(VoucherNumberMapModel model)
        {
            // CreateDate comes from the database server's clock through GETDATE, not from the
            // caller's machine.
            string query = @"
                            DECLARE @currentDate DATETIME
                            SET @currentDate = GETDATE()
                            INSERT INTO " + _tableName + @"
                            (
                                BankMWUniqueId,
                                ErpUniqueId,
                                VoucherType,
                                VoucherTypeDetail,
                                CreateDate
                            )
                            VALUES
                            (@bankMWUniqueId, @erpUniqueId, @voucherType, @voucherTypeDetail, @currentDate);";

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();

                    using (SqlCommand comm = new SqlCommand(query, conn))
                    {
                        // The parameter names omit the @ prefix, which SqlClient accepts and
                        // matches to @bankMWUniqueId and the others in the query.
                        comm.Parameters.AddWithValue("bankMWUniqueId", model.BankMWUniqueId);
                        comm.Parameters.AddWithValue("erpUniqueId", model.ErpUniqueId);
                        comm.Parameters.AddWithValue("voucherType", model.VoucherType);
                        comm.Parameters.AddWithValue("voucherTypeDetail", model.VoucherTypeDetail);
                        comm.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while inserting value to " + _tableName + ". Exception: " + ex.Message, LogStatus.Error, "InsertTable");
            }
        }

        /// <summary>
        /// Returns an empty string when nothing matches; a failed query is logged and thrown.
        /// </summary>
        public string GetVoucherNumberMap(string uniqueId, int voucherType, int voucherTypeDetail)
        {
            // Stays empty when no row matches. DBNull.ToString() also yields an empty string, so a
            // stored NULL ErpUniqueId looks the same as no match.
            string erpUniqueId = string.Empty;
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    // The lookup keys are BankMWUniqueId, VoucherType and VoucherTypeDetail
                    // together. When several rows match, TOP 1 without ORDER BY may return any of
                    // them.
                    using (SqlCommand cmd = new SqlCommand("SELECT TOP 1 * FROM " + _tableName + " WHERE BankMWUniqueId = @uniqueId AND VoucherType = @voucherType AND VoucherTypeDetail = @voucherTypeDetail", conn))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);
                        cmd.Parameters.AddWithValue("voucherType", voucherType);
                        cmd.Parameters.AddWithValue("voucherTypeDetail", voucherTypeDetail);

                        SqlDataReader reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            erpUniqueId = reader["ErpUniqueId"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while getting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Error, "GetVoucherNumberMap");
                throw;
            }
            return erpUniqueId;
        }
        
        /// <summary>
        /// Works like GetVoucherNumberMap, but the inner join on TBLCEKSENDEK.FISNO only returns a
        /// link whose ErpUniqueId is also present there. Errors are logged and not rethrown, so an
        /// empty result can mean no link, no joined row, or a failed query.
        /// </summary>
        public string GetVoucherNumberMapWithJoin(string uniqueId, int voucherType, int voucherTypeDetail)
        {
            string erpUniqueId = string.Empty;
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    string query = @"
                        SELECT TOP 1 v.ErpUniqueId 
                        FROM " + _tableName + @" v
                        JOIN TBLCEKSENDEK t ON v.ErpUniqueId = t.FISNO
                        WHERE v.BankMWUniqueId = @uniqueId 
                        AND v.VoucherType = @voucherType 
                        AND v.VoucherTypeDetail = @voucherTypeDetail";

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        cmd.Parameters.AddWithValue("uniqueId", uniqueId);
                        cmd.Parameters.AddWithValue("voucherType", voucherType);
                        cmd.Parameters.AddWithValue("voucherTypeDetail", voucherTypeDetail);

                        SqlDataReader reader = cmd.ExecuteReader();
                        if (reader.Read())
                        {
                            erpUniqueId = reader["ErpUniqueId"].ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Write("Error while performing join query on " + _tableName + ". Exception: " + ex.Message, LogStatus.Error, "GetVoucherNumberMapWithJoin");
            }
            return erpUniqueId;
        }

        /// <summary>
        /// Deletes by ErpUniqueId, not by BankMWUniqueId, and removes every row matching the
        /// triple, duplicates included. If nothing matches, nothing is deleted and no error is
        /// raised.
        /// </summary>
        public void DeleteFromTable(string erpUniqueId, int voucherType, int voucherTypeDetail)
        {
            string query = @"
                            DELETE FROM " + _tableName + @"
                            WHERE 
                                ErpUniqueId = @erpUniqueId AND 
                                VoucherType = @voucherType AND 
                                VoucherTypeDetail = @voucherTypeDetail;";

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    if (conn.State != ConnectionState.Open)
                        conn.Open();
                    using (SqlCommand comm = new SqlCommand(query, conn))
                    {
                        comm.Parameters.AddWithValue("erpUniqueId", erpUniqueId);
                        comm.Parameters.AddWithValue("voucherType", voucherType);
                        comm.Parameters.AddWithValue("voucherTypeDetail", voucherTypeDetail);
                        comm.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the caller cannot tell a failed delete from a
                // successful one.
                _log.Write("Error while deleting value from " + _tableName + ". Exception: " + ex.Message, LogStatus.Error, "DeleteFromTable");
            }
        }
    }

    /// <summary>
    /// Carries the four values InsertTable writes; CreateDate is absent because the server sets it.
    /// </summary>
    public class VoucherNumberMapModel
    {
        public string BankMWUniqueId { get; set; }
        public string ErpUniqueId { get; set; }
        public int VoucherType { get; set; }
        public int VoucherTypeDetail { get; set; }
    }
}
