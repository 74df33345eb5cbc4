/*
 * Numbers the rule kinds from 0; each name carries its scope, User or Account, as a prefix.
 */
namespace PELVELIN.BLL.Rules
{
    public enum RuleTypes
    {
        User_CanSendEmail       = 0,
        User_CanSendText        = 1,
        Account_HL7_CreateLead  = 2,
        Account_SendOutLeadNotification = 3
    }
}
