/*
 * Holds the token endpoint's reply; GetAccessToken in FintechEhoCloudService copies only
 * AccessToken from it into shared state.
 */
namespace welriDor.Common.Models
{
    public class AccessTokenResponseModel
    {
        public string AccessToken { get; set; }

        public string Scope { get; set; }

        public string TokenType { get; set; }

        public string Error { get; set; }

        public int ExpiresIn { get; set; }
    }
}
