using fenmeLia.VeldaTia;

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

        public FirmInfo FirmInfo { get; set; }

        public int LogLevel { get; set; }

        private static AppSettings Load(AppHelper host)
        {
            var connection = host.GetConnectionConfig();
            var user = host.GetUserConfig();
            return new AppSettings
            {
                DbInfo = new DbInfo
                {
                    Connection = $"Server={connection.servername};Database={connection.dbname};User Id={connection.username};Password={connection.password}",
                    DatabaseName = connection.dbname,
                    Username = connection.username,
                    Password = connection.password
                },
                FirmInfo = new FirmInfo
                {
                    Username = user.Username,
                    SSOToken = user.SSOToken,
                    Branch = user.Branch,
                    Title = user.Title,
                    FirmNumber = user.FirmNumber,
                    Id = user.Id,
                    AppVersion = user.AppVersion,
                    VknTckn = user.VknTckn
                },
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

    /// <summary>
    /// The ERP user signed in to the host and the firm and branch they work in.
    /// </summary>
    public class FirmInfo
    {
        public string Username { get; set; }
        public string SSOToken { get; set; }
        public int Branch { get; set; }
        public string Title { get; set; }
        public int FirmNumber { get; set; }
        public string Id { get; set; }
        public string AppVersion { get; set; }
        public string VknTckn { get; set; }
    }
}
