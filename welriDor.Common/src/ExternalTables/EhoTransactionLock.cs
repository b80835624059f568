/*
 * Keeps one row per transaction and user in a SQL Server lock table, and answers whether a
 * different user holds that transaction for a bank. Instance builds the only object on its first
 * call, and its constructor creates the table when it is absent. Later calls return that same
 * object and ignore their arguments, so the first connection string and log stay in use for good.
 * Callers write rows with Upsert, read them with IsLocked or the Select methods, and remove them
 * by expiry, by transaction and bank, by user, or by transaction and user. Only rows whose Status
 * is 0 or 1 count as held in IsLocked and GetLockedRecordsNotOwnedByUser.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using welriDor.Common.Models;
using welriDor.Common.Models.Enums;

namespace welriDor.Common.ExternalTables
{
    /// <summary>
    /// Singleton wrapper over the EHOTRANSACTIONLOCK table. Every method opens its own connection
    /// and logs any exception; Upsert and IsLocked then throw it, the others return a default value.
    /// </summary>
    public class EhoTransactionLock
    {
        /// <summary>
        /// Shared monitor that makes concurrent first callers of Instance end up with one object
        /// instead of each building and creating the table.
        /// </summary>
        private static readonly object lockObject = new object();
        /// <summary>
        /// Stays null until the first Instance call and is never cleared afterwards.
        /// </summary>
        private static EhoTransactionLock _instance = null;

        /// <summary>
        /// Takes the lock on every call, even after the object exists. A failed CreateTable still
        /// yields an instance, because that method logs the error and does not rethrow.
        /// </summary>
        public static EhoTransactionLock Instance(string connectionString, Log log)
        {
            lock (lockObject)
            {
                if (_instance == null)
                    _instance = new EhoTransactionLock(connectionString, log);
                return _instance;
            }
        }

        private readonly string _connectionString;
        private readonly Log _log;

        public const int ExpireMinute = 15;
        
        private EhoTransactionLock(string connectionString, Log log)
        {
            _connectionString = connectionString;
            _log = log;
            // Runs once, inside the constructor, while Instance still holds the lock.
            CreateTable();
        }

        private void CreateTable()
        {
            StringBuilder sql = new StringBuilder();
            // The IF NOT EXISTS guard makes repeated runs harmless, but a table that already
            // exists is left as it is even if its columns differ from this script.
            sql.Append("IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = 'EHOTRANSACTIONLOCK') ");
            sql.Append("CREATE TABLE [dbo].[EHOTRANSACTIONLOCK]( ");
            sql.Append("[Id] [uniqueidentifier] NOT NULL, ");
            sql.Append("[CreatedDate] [datetime] NULL, ");
            sql.Append("[ExpireDate] [datetime] NULL, ");
            sql.Append("[BankCode] [nvarchar](500) NULL, ");
            sql.Append("[TransactionId] [nvarchar](500) NULL, ");
            sql.Append("[UserEmail] [nvarchar](500) NULL, ");
            sql.Append("[Status] [int] NULL, ");
            sql.Append("[ErrorMessage] [nvarchar](max) NULL, ");
            // The key covers Id alone. Only the IF EXISTS branch in Upsert stops a second row for
            // the same TransactionId and UserEmail pair.
            sql.Append("CONSTRAINT [PK_EHOTRANSACTIONLOCK_1] PRIMARY KEY CLUSTERED  ");
            sql.Append("([Id] ASC) ");
            sql.Append("WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY] ");
            sql.Append(") ON [PRIMARY] TEXTIMAGE_ON [PRIMARY] ");

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql.ToString(), conn))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                // The error is logged at Info level and swallowed, so a missing table shows up
                // only when later queries fail.
                _log.Write("Error while creating table EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "CreateTable");
            }
        }

        public List<EhoTransactionLockModel> SelectAll()
        {
            // Reads every row with no filter or ordering, expired rows included until
            // DeleteExpiredRecords removes them.
            const string sql = "SELECT * FROM EHOTRANSACTIONLOCK";
            List<EhoTransactionLockModel> result = new List<EhoTransactionLockModel>();
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // The "as" casts turn DBNull into null. ToString on DBNull
                                // gives an empty string.
                                EhoTransactionLockModel model = new EhoTransactionLockModel
                                {
                                    Id = (Guid)reader["Id"],
                                    CreatedDate = reader["CreatedDate"] as DateTime?,
                                    ExpireDate = reader["ExpireDate"] as DateTime?,
                                    BankCode = reader["BankCode"].ToString(),
                                    TransactionId = reader["TransactionId"].ToString(),
                                    UserEmail = reader["UserEmail"].ToString(),
                                    Status = (EhoTransactionLockStatus?)(reader["Status"] as int?),
                                    ErrorMessage = reader["ErrorMessage"].ToString()
                                };
                                result.Add(model);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while select table EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "SelectAll");
            }
            // After a failure partway through reading, the list still holds the rows read before
            // the error, so it may be partial or empty.
            return result;
        }

        public EhoTransactionLockModel SelectByTransactionId(string transactionId)
        {
            EhoTransactionLockModel result = null;
            // TOP 1 has no ORDER BY, so when several users share a TransactionId, which of their
            // rows comes back is not fixed.
            const string sql = "SELECT TOP 1 * FROM EHOTRANSACTIONLOCK WHERE TransactionId=@TransactionId";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        // A null id is sent as an empty string. It therefore matches rows that
                        // Upsert stored with a null TransactionId, which it also writes as empty.
                        command.Parameters.AddWithValue("TransactionId", transactionId ?? string.Empty);
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            // Because of TOP 1 the loop body runs at most once. Result stays null
                            // when nothing matches.
                            while (reader.Read())
                            {
                                EhoTransactionLockModel model = new EhoTransactionLockModel
                                {
                                    Id = (Guid)reader["Id"],
                                    CreatedDate = reader["CreatedDate"] as DateTime?,
                                    ExpireDate = reader["ExpireDate"] as DateTime?,
                                    BankCode = reader["BankCode"].ToString(),
                                    TransactionId = reader["TransactionId"].ToString(),
                                    UserEmail = reader["UserEmail"].ToString(),
                                    Status = (EhoTransactionLockStatus?)(reader["Status"] as int?),
                                    ErrorMessage = reader["ErrorMessage"].ToString()
                                };
                                result = model;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while select table EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "SelectByTransactionId");
            }
            // Null means either no match or a logged failure, and the caller cannot tell which.
            return result;
        }

        public EhoTransactionLockModel SelectByTransactionIdAndEmail(string transactionId, string email)
        {
            EhoTransactionLockModel result = null;
            const string sql = "SELECT TOP 1 * FROM EHOTRANSACTIONLOCK WHERE TransactionId=@TransactionId AND UserEmail=@UserEmail";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("TransactionId", transactionId ?? string.Empty);
                        command.Parameters.AddWithValue("UserEmail", email ?? string.Empty);
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                EhoTransactionLockModel model = new EhoTransactionLockModel
                                {
                                    Id = (Guid)reader["Id"],
                                    CreatedDate = reader["CreatedDate"] as DateTime?,
                                    ExpireDate = reader["ExpireDate"] as DateTime?,
                                    BankCode = reader["BankCode"].ToString(),
                                    TransactionId = reader["TransactionId"].ToString(),
                                    UserEmail = reader["UserEmail"].ToString(),
                                    Status = (EhoTransactionLockStatus?)(reader["Status"] as int?),
                                    ErrorMessage = reader["ErrorMessage"].ToString()
                                };
                                result = model;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while select table EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "SelectByTransactionIdAndEmail");
            }
            return result;
        }
        
        public void Upsert(EhoTransactionLockModel model)
        {
            // Rows are matched on TransactionId plus UserEmail. The UPDATE branch changes only
            // Status and ErrorMessage, so Id, CreatedDate, ExpireDate and BankCode keep their
            // first-insert values. For example, a second Upsert with a later ExpireDate does not
            // extend the expiry.
            string sql = "IF EXISTS (SELECT 1 FROM EHOTRANSACTIONLOCK WHERE TransactionId = @TransactionId AND UserEmail = @UserEmail) " +
                         "    UPDATE EHOTRANSACTIONLOCK " +
                         " SET Status = @Status, ErrorMessage = @ErrorMessage WHERE TransactionId = @TransactionId AND UserEmail = @UserEmail" +
                         " ELSE " +
                         "    INSERT INTO EHOTRANSACTIONLOCK(Id, CreatedDate, ExpireDate, BankCode, TransactionId, UserEmail, Status, ErrorMessage)" +
                         "     VALUES (@Id, @CreatedDate, @ExpireDate, @BankCode, @TransactionId, @UserEmail, @Status, @ErrorMessage)";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        // All eight parameters are bound even though the UPDATE branch reads only
                        // four. Id comes from the caller because the table defines no default for
                        // it.
                        command.Parameters.AddWithValue("Id", model.Id);
                        // Missing dates go in as SQL NULL, which DeleteExpiredRecords never
                        // matches.
                        command.Parameters.AddWithValue("CreatedDate", (object)model.CreatedDate ?? DBNull.Value);
                        command.Parameters.AddWithValue("ExpireDate", (object)model.ExpireDate ?? DBNull.Value);
                        // Null strings are stored as empty text, so rows written here never hold
                        // NULL in the text columns.
                        command.Parameters.AddWithValue("BankCode", model.BankCode ?? string.Empty);
                        command.Parameters.AddWithValue("TransactionId", model.TransactionId ?? string.Empty);
                        command.Parameters.AddWithValue("UserEmail", model.UserEmail ?? string.Empty);
                        // A null Status is stored as NULL, which keeps the row out of every Status
                        // IN (0,1) check.
                        command.Parameters.AddWithValue("Status", (object)model.Status ?? DBNull.Value);
                        command.Parameters.AddWithValue("ErrorMessage", model.ErrorMessage ?? string.Empty);
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while upserting into EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "Upsert");
                // After logging, the original exception propagates unchanged to the caller.
                throw;
            }
        }

        public bool IsLocked(string transactionId, string userEmail, string bankCode)
        {
            try
            {
                // Counts rows for the same transaction and bank that belong to a different email
                // and have Status 0 or 1, so the caller's own rows never lock it out. Given the
                // row (T1, a@x, B1, 1), IsLocked("T1","b@x","B1") counts 1 and returns true, while
                // IsLocked("T1","a@x","B1") counts 0 and returns false. The email test is a plain
                // inequality without normalisation.
                const string sql = "SELECT COUNT(1) FROM EHOTRANSACTIONLOCK WHERE TransactionId = @TransactionId AND UserEmail <> @UserEmail AND BankCode = @BankCode AND Status IN (0,1)";
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("TransactionId", transactionId ?? string.Empty);
                        command.Parameters.AddWithValue("UserEmail", userEmail ?? string.Empty);
                        command.Parameters.AddWithValue("BankCode", bankCode ?? string.Empty);
                        object result = command.ExecuteScalar();
                        // A scalar that is missing or not numeric falls through to the final
                        // false.
                        if (result != null && result != DBNull.Value)
                        {
                            int count;
                            if (int.TryParse(result.ToString(), out count))
                                return count > 0;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // A database failure is thrown, not reported as an unlocked transaction.
                _log.Write("Error while checking transferability in EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "IsLocked");
                throw;
            }
            return false;
        }

        public int DeleteExpiredRecords()
        {
            int deletedCount = 0;
            // Uses the database server clock, not the application clock. Rows with a NULL
            // ExpireDate never satisfy the comparison, so only the other Delete methods remove
            // them.
            const string sql = "DELETE FROM EHOTRANSACTIONLOCK WHERE ExpireDate < GETDATE()";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        // The affected-row count is returned. It stays 0 when the command fails.
                        deletedCount = command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while deleting expired records from EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "DeleteExpiredRecords");
            }
            return deletedCount;
        }

        public int DeleteByTransactionId(string transactionId, string bankCode)
        {
            int deletedCount = 0;
            // Removes the rows of every user for that transaction and bank, not just the caller's.
            const string sql = "DELETE FROM EHOTRANSACTIONLOCK WHERE TransactionId = @TransactionId AND BankCode = @BankCode";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("TransactionId", transactionId ?? string.Empty);
                        command.Parameters.AddWithValue("BankCode", bankCode ?? string.Empty);
                        deletedCount = command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while deleting records by TransactionId from EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "DeleteByTransactionId");
            }
            return deletedCount;
        }

        public int DeleteByUser(string userEmail)
        {
            // Logs every call before any work is done.
            _log.Write("Method çağrıldı.", LogStatus.Info, "DeleteByUser");
            int deletedCount = 0;
            string normalizedEmail = (userEmail ?? string.Empty).Trim().ToLowerInvariant();
            const string sql = "DELETE FROM EHOTRANSACTIONLOCK WHERE LOWER(LTRIM(RTRIM(UserEmail))) = @UserEmail";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("UserEmail", normalizedEmail);
                        deletedCount = command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while deleting locked records by user from EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "DeleteByUser");
            }
            return deletedCount;
        }

        public int DeleteByTransactionIdAndEmail(string transactionId, string userEmail)
        {
            _log.Write("Method çağrıldı.", LogStatus.Info, "DeleteByTransactionIdAndEmail");
            int deletedCount = 0;
            string normalizedEmail = (userEmail ?? string.Empty).Trim().ToLowerInvariant();
            // Only the email is normalised. TransactionId must match exactly, and there is no bank
            // filter, so the user's rows for that transaction are removed for every bank.
            const string sql = "DELETE FROM EHOTRANSACTIONLOCK WHERE LOWER(LTRIM(RTRIM(UserEmail))) = @UserEmail AND TransactionId = @TransactionId";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("TransactionId", transactionId ?? string.Empty);
                        command.Parameters.AddWithValue("UserEmail", normalizedEmail);
                        deletedCount = command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while deleting locked records by user from EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "DeleteByTransactionIdAndEmail");
            }
            return deletedCount;
        }

        public List<EhoTransactionLockModel> GetLockedRecordsNotOwnedByUser(string userEmail)
        {
            List<EhoTransactionLockModel> result = new List<EhoTransactionLockModel>();
            string normalizedEmail = (userEmail ?? string.Empty).Trim().ToLowerInvariant();
            // Returns the rows with Status 0 or 1 held by any other user, across all transactions
            // and banks. A row whose UserEmail is NULL makes the <> test unknown, so it is left
            // out.
            const string sql = "SELECT * FROM EHOTRANSACTIONLOCK WHERE LOWER(LTRIM(RTRIM(UserEmail))) <> @UserEmail AND Status IN (0,1)";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand command = new SqlCommand(sql, conn))
                    {
                        command.Parameters.AddWithValue("UserEmail", normalizedEmail);
                        using (SqlDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                EhoTransactionLockModel model = new EhoTransactionLockModel
                                {
                                    Id = (Guid)reader["Id"],
                                    CreatedDate = reader["CreatedDate"] as DateTime?,
                                    ExpireDate = reader["ExpireDate"] as DateTime?,
                                    BankCode = reader["BankCode"].ToString(),
                                    TransactionId = reader["TransactionId"].ToString(),
                                    UserEmail = reader["UserEmail"].ToString(),
                                    Status = (EhoTransactionLockStatus?)(reader["Status"] as int?),
                                    ErrorMessage = reader["ErrorMessage"].ToString()
                                };
                                result.Add(model);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                _log.Write("Error while selecting locked records not owned by user from EHOTRANSACTIONLOCK. Exception: " + exc.Message, LogStatus.Info, "GetLockedRecordsNotOwnedByUser");
            }
            // As in SelectAll, a failure partway through can leave a partial list.
            return result;
        }
    }
}
