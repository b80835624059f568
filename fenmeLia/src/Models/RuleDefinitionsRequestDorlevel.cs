using welriDor.Common.Models;

namespace fenmeLia.Models
{
    /// <summary>
    /// A posting rule read from an Excel sheet, with the tokens that send it to the cloud.
    /// </summary>
    public class RuleDefinitionsRequestDorlevel : SlipSettings
    {
        public string IdmToken { get; set; }
        public string TenantId { get; set; }
    }
}
