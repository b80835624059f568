/*
 * Stores key/value settings in a SQL Server table named EHOSETTINGS through one shared instance
 * that Instance returns. Building that instance creates the table if it is missing, so the reads
 * and writes that follow find it. SelectAll and SelectByKey map rows into EhoSettingsModel, and
 * InsertUpdate writes one setting by its key. Each call opens its own connection from the stored
 * connection string. Database errors are caught and written to the log, not thrown, so callers see
 * an empty or partial list, null, or no change.
 */
using welriDor.Common.Models.Enums;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace welriDor.Common.ExternalTables
{
    public class EhoSettings
    {
        /// <summary>
        /// Guards the first creation of _instance so two threads cannot each build one and run
        /// CreateTable twice.
        /// </summary>
        private static readonly object lockObject = new object();
        private static EhoSettings _instance = null;

        /// <summary>
        /// Only the first call's connection string and log are kept; every later call returns that
        /// same instance whatever arguments it passes.
        /// </summary>
        public static EhoSettings Instance(string connectionString, Log log)
        {
            lock (lockObject)
            {
                if (_instance == null) _instance = new EhoSettings(connectionString, log);
                return _instance;
            }
        }

        private readonly string _connectionString;

        private readonly Log _log;

        private EhoSettings(string connectionString, Log log)
        {
            _connectionString = connectionString;
            _log = log;
            // Runs once, at first use, so the table exists before any select or write.
            CreateTable();
        }

        private void CreateTable()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The IF NOT EXISTS guard makes the statement do nothing when dbo.EHOSETTINGS is
            // already there.
            sb.Append("IF NOT EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_SCHEMA = 'dbo' AND TABLE_NAME = 'EHOSETTINGS') ");
            sb.Append("CREATE TABLE [dbo].[EHOSETTINGS]( ");
            sb.Append("[Id]	 INT IDENTITY(1,1) PRIMARY KEY,");
            // SettingKey has no unique constraint, so the table itself allows several rows with
            // the same key.
            sb.Append("[SettingKey]	 VARCHAR(255) NOT NULL, ");
            sb.Append("[SettingValue]	 VARCHAR(255) NOT NULL, ");
            sb.Append("[ModifiedDate]	  DATETIME NOT NULL ");
            sb.Append(")");

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand comm = new SqlCommand(sb.ToString(), conn))
                    {
                        comm.ExecuteNonQuery();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure here is only logged, and later queries against the missing table fail
                // and log in their turn.
                _log.Write($"Error while creating table EHOSETTINGS. Exception: {ex.Message}",
                    LogStatus.Info, "CreateTable");
            }
        }

        public List<EhoSettingsModel> SelectAll()
        {
            List<EhoSettingsModel> retval = new List<EhoSettingsModel>();

            try
            {
                using (var conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (var comm = new SqlCommand("SELECT SettingKey, SettingValue, ModifiedDate FROM EHOSETTINGS", conn))
                    {
                        using (SqlDataReader sdr = comm.ExecuteReader())
                        {
                            while (sdr.Read())
                                retval.Add(new EhoSettingsModel
                                {
                                    SettingKey = sdr["SettingKey"].ToString(),
                                    SettingValue = sdr["SettingValue"].ToString(),
                                    ModifiedDate = (System.DateTime)sdr["ModifiedDate"]
                                });
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                _log.Write($"Error while select table EHOSETTINGS. Exception: {ex.Message}",
                    LogStatus.Info, "SelectAll");
            }

            // If reading fails partway, the rows read before the error are still returned; for
            // example, an error on the third row returns a list of two.
            return retval;
        }

        public EhoSettingsModel SelectByKey(string key)
        {
            EhoSettingsModel retval = null;
            string query = "SELECT SettingKey, SettingValue, ModifiedDate FROM EHOSETTINGS WHERE SettingKey=@Key";

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand comm = new SqlCommand(query, conn))
                    {
                        // A null key is sent as an empty string rather than as a null parameter.
                        comm.Parameters.AddWithValue("Key", key ?? string.Empty);

                        using (SqlDataReader sdr = comm.ExecuteReader())
                        {
                            // If several rows share the key, each one overwrites retval, so the
                            // last row read is returned.
                            while (sdr.Read())
                            {
                                retval = new EhoSettingsModel
                                {
                                    SettingKey = sdr["SettingKey"].ToString(),
                                    SettingValue = sdr["SettingValue"].ToString(),
                                    ModifiedDate = (System.DateTime)sdr["ModifiedDate"]
                                };
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                _log.Write($"Error while select table EHOSETTINGS. Exception: {ex.Message}",
                    LogStatus.Info, "SelectByKey");
            }

            // Null means either no matching row or a logged error; callers cannot tell which.
            return retval;
        }

        public async void InsertUpdate(EhoSettingsModel model)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Updates every row with this key when any exists, otherwise inserts one; both
            // branches are a single batch on one command.
            sb.Append("IF EXISTS(SELECT * FROM EHOSETTINGS WHERE SettingKey=@Key) ");
            sb.Append(" BEGIN UPDATE EHOSETTINGS SET SettingValue=@Value, ModifiedDate=@ModifiedDate WHERE SettingKey=@Key END");
            sb.Append(" ELSE BEGIN INSERT INTO EHOSETTINGS(SettingKey, SettingValue, ModifiedDate) VALUES (@Key, @Value, @ModifiedDate) END");

            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    conn.Open();
                    using (SqlCommand comm = new SqlCommand(sb.ToString(), conn))
                    {
                        comm.Parameters.AddWithValue("Key", model.SettingKey);
                        comm.Parameters.AddWithValue("Value", model.SettingValue);
                        // The model's ModifiedDate is not used; the row gets the local time of
                        // this call.
                        comm.Parameters.AddWithValue("ModifiedDate", System.DateTime.Now);

                        await comm.ExecuteNonQueryAsync();
                    }
                }
            }
            catch (System.Exception ex)
            {
                _log.Write($"Error while insert-update table EHOSETTINGS. Exception: {ex.Message}",
                    LogStatus.Info, "InsertUpdate");
            }
        }
    }
}
