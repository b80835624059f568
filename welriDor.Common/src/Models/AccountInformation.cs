/*
 * Parses one semicolon-separated account record into named fields, so a single string can carry an
 * account's bank, tokens and identifiers; the constructor does all the parsing, and the properties
 * stay settable afterwards.
 */
using Newtonsoft.Json;

namespace welriDor.Common.Models
{
    public class AccountInformation
    {
        public AccountInformation(string parameters, string bankName)
        {
            // Needs at least six fields (indexes 0 to 5), or indexing throws
            // IndexOutOfRangeException; a null parameters string throws NullReferenceException.
            var data = parameters.Split(';');

            Iban = data[0];
            Currency = data[1];

            // For this one BankId value the third field is taken whole, hyphens included.
            // Otherwise "1234-5678" gives BranchCode "1234" and AccountNo "5678", "5678" gives
            // only AccountNo, and three or more parts keep just the first as AccountNo, with no
            // branch.
            if(data[3] == "6572c4f390582dc26e59930e")
            {
                AccountNo = data[2];
            }
            else
            {
                var accountInformationData = data[2].Split('-');

                AccountNo = accountInformationData[0];

                if (accountInformationData.Length == 2)
                {
                    BranchCode = accountInformationData[0];
                    AccountNo = accountInformationData[1];
                }
            }

            BankId = data[3];
            IdmToken = data[4];
            TenantId = data[5];
            BankName = bankName;
             // Fields 6 to 8 are optional, so shorter records still parse: a missing AccountId or
             // BankCode becomes empty, and a missing IsFromBKM becomes the string "false".
             AccountId = data.Length >= 7 ? data[6] : "";
            BankCode = data.Length >= 8 ? data[7] : "";
            IsFromBKM = data.Length >= 9 ? data[8] : "false";

        }

        public string AccountId { get; set; }
        public string AccountNo { get; set; }
        public string BankId { get; set; }
        public string BankCode { get; set; }
        public string BranchCode { get; set; }
        public string Currency { get; set; }
        public string Iban { get; set; }
        public string IdmToken { get; set; }
        public string TenantId { get; set; }
        public string BankName { get; set; }
        /// <summary>
        /// BKM üzerinden bağlanan hesapları cloud tarafında kaydet
        /// </summary>
        public string IsFromBKM { get; set; }
    }
}
