using fenmeLia.VeldaTia;
using fenmeLia.VeldaTia.Models;

namespace fenmeLia.Settings
{
    /// <summary>
    /// The plug-in's settings as the host gives them: the company database, the signed-in user's
    /// firm and the log level. They are read from the host once, when first asked for.
    /// </summary>
    public class AppSettings
    {
        private static AppSettings _instance;

        public static AppSettings Instance => _instance ?? (_instance = Load(AppHelper.Instance()));

        public DbInfo DbInfo { get; set; }

        public UserConfig FirmInfo { get; set; }

        public int LogLevel { get; set; }

        private static AppSettings Load(AppHelper host)
        {
            var connection = host.GetConnectionConfig();
            return new AppSettings
            {
                DbInfo = new DbInfo
                {
                    Connection = $"Server={connection.servername};Database={connection.dbname};User Id={connection.username};Password={connection.password}",
                    DatabaseName = connection.dbname,
                    Username = connection.username,
                    Password = connection.password
                },
                FirmInfo = host.GetUserConfig(),
                LogLevel = (int)host.GetSettingsLogLevel()
            };
        }
    }

    /// <summary>
    /// The company database: a SQL Server connection string and the login it is built from.
    /// </summary>
    public class DbInfo
    {
        public string Connection { get; set; }
        public string DatabaseName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
