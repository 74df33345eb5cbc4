/*
 * Plain data holder that pairs an account and application with client credentials, a grant type, a
 * redirect URI and authorization or refresh codes; it has no logic or validation.
 */
namespace PELVELIN.DAL
{
    public class CloudApiAuthTokenContainer
    {
        public int AccountId { get; set; }
        public string ClientId { get; set; }
        public string EMRTypeId { get; set; }
        public string GrantType { get; set; }
        public string ClientSecret { get; set; }
        public string RedirectUri { get; set; }
        public string AuthCode { get; set; }
        /// <summary>
        /// Null until assigned, like every string here.
        /// </summary>
        public string RefreshToken { get; set; }
        public string AppName { get; set; }
        public int EnvironmentTypeId { get; set; }
    }
}
