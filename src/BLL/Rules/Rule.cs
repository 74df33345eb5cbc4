/*
 * Builds a rule from its stored fields and derives the nullable OnOff flag by trying to read the
 * string value as a boolean.
 */
using System;
using System.Data;

namespace PELVELIN.BLL.Rules
{
    public class Rule : RuleBase
    {
        //Default Constructor
        public Rule()
        {
        }

        //Non-default Constructor
        public Rule(int ruleId, int ruleType, int accountId,
                    Int64 userId, string description,
                    string val)
        {
            this.RuleId = ruleId;
            this.RuleType = ruleType;
            this.AccountId = accountId;
            this.UserId = userId;
            this.Description = description;
            this.Value = val;

            try
            {
                // Convert.ToBoolean(string) accepts "true" or "false" in any case, surrounded by
                // spaces or not. A null value gives false. Text like "5" throws FormatException,
                // and the catch turns that into a null OnOff.
                this.OnOff = Convert.ToBoolean(val);
            }
            catch
            {
                this.OnOff = null;
            }

        }

    }
}
