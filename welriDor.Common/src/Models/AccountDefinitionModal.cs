/*
 * Two shapes of an account definition: AccountDefinitionModal holds one IBAN, currency and account
 * number per instance, while AccountDefinitionModalList groups several of each under one Code,
 * Title and AccountName.
 */
using System.Collections.Generic;

namespace welriDor.Common.Models
{
    public class AccountDefinitionModal
    {
        public string Code { get; set; }
        public string Iban { get; set; }
        public string Title { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public string Currency { get; set; }
    }

    /// <summary>
    /// The three lists are independent, and nothing in this class keeps them the same length or
    /// aligned by index.
    /// </summary>
    public class AccountDefinitionModalList
    {
        public string Code { get; set; }
        public string Title { get; set; }
        public string AccountName { get; set; }
        public List<string> Iban { get; set; }
        public List<string> Currency { get; set; }
        public List<string> AccountNo { get; set; }

    }
}
