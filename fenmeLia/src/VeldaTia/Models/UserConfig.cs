using fenmeLia.VeldaTia.Common;

namespace fenmeLia.VeldaTia.Models
{
    /// <summary>
    /// The ERP user signed in to the host, and the firm and branch they work in.
    /// </summary>
    public class UserConfig : BaseSerializer<UserConfig>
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
