/*
 * Plain data holder for a rule record. Each property reads and writes its own private field with
 * no checks. The Rule subclass fills these fields from its constructor.
 */
using System;

using PELVELIN.DAL;

namespace PELVELIN.BLL.Rules
{
    public class RuleBase : BusinessBase
    {
        private Int64 ruleId;
        private int ruleType;
        private int accountId;
        private Int64 userId;
        private string description;
        private string val;
        /// <summary>
        /// The flag is nullable, so it has three states. True or false means Value parsed as a
        /// boolean. Null means Value held some other text.
        /// </summary>
        private bool? onOff;

        public Int64 RuleId
        {
            get { return ruleId; }
            set { ruleId = value; }
        }

        public int RuleType
        {
            get { return ruleType; }
            set { ruleType = value; }
        }

        public int AccountId
        {
            get { return accountId; }
            set { accountId = value; }
        }

        public Int64 UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// The raw stored text is always kept here, even when OnOff also holds a parsed form of it.
        /// </summary>
        public string Value
        {
            get { return val; }
            set { val = value; }
        }

        public bool? OnOff
        {
            get { return onOff; }
            set { onOff = value; }
        }

        protected static void CacheData(string key, object data)
        {
        }
    }
}
