/*
 * Holds the same credential and account fields, in the same order and with the same types, as
 * CloudApiAuthTokenContainer, with no logic of its own.
 */
namespace PELVELIN.DAL
{
    public class CloudApiLoginContainer
    {
        public int AccountId { get; set; }
        public string ClientId { get; set; }
        /// <summary>
        /// EMRTypeId is a string here, while CloudApiSetupContainer stores it as an int.
        /// </summary>
        public string EMRTypeId { get; set; }
        public string GrantType { get; set; }
        public string ClientSecret { get; set; }
        public string RedirectUri { get; set; }
        public string AuthCode { get; set; }
        public string RefreshToken { get; set; }
        public string AppName { get; set; }
        public int EnvironmentTypeId { get; set; }
    }
}
