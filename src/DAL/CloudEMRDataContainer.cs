/*
 * Carries an account's cloud EMR connection data: EMR type and version, activation status,
 * credentials, scope, and the token pair with its expiry. An unset expiry reads as
 * DateTime.MinValue.
 */
using System;

namespace PELVELIN.DAL
{
    public class CloudEMRDataContainer
    {
        public int AccountId { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRVersion { get; set; }
        public int CloudActivationStatusId { get; set; }
        public string AuthToken { get; set; }
        public string RefreshToken { get; set; }
        public string CloudUserName { get; set; }
        public string CloudPassword { get; set; }
        public string Scope { get; set; }
        public DateTime AuthTokenExpiration { get; set; }
    }
}
