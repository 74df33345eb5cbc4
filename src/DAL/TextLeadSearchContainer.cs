/*
 * Carries an account id together with a phone number kept as text.
 */
using System;

namespace PELVELIN.DAL
{
    public class TextLeadSearchContainer
    {
        public Int32 AccountId { get; set; }
        public String PhoneNumber { get; set; }
    }
}
