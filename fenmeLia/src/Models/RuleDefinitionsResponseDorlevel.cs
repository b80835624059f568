using System.Collections.Generic;

namespace fenmeLia.Models
{
    /// <summary>
    /// The outcome of checking one Excel rule row.
    /// </summary>
    public class RuleDefinitionsResponseDorlevel
    {
        public List<RuleDefinitionsRequestDorlevel> RuleDefinitions { get; set; }
        public string ErrorMessage { get; set; }
        public string SuccessMessage { get; set; }
    }
}
