/*
 * Holds an account's FTP connection settings: credentials, URL, port, and separate incoming and
 * outgoing directories. Port defaults to 0.
 */
namespace PELVELIN.DAL
{
    public class CloudEMRFTPDataContainer
    {
        public int AccountId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Url { get; set; }
        public int Port { get; set; }
        public string IncomingDirectory { get; set; }
        public string OutgoingDirectory { get; set; }
    }
}
