/*
 * Declares an internal class with no members.
 */
using System.Data.SqlClient;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
    class TwilioPhoneNumberIncoming
    {
    }
}
