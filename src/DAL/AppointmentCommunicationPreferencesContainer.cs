/*
 * Data holders for an account's appointment communication preferences: an account id and name with
 * a list of preference entries, each carrying its id, name, value, type id and parent id.
 */
namespace PELVELIN.DAL
{
    using System.Collections.Generic;

    public class AppointmentCommunicationPreferencesContainer
    {
        public int AccountId { get; set; }
        public string AccountName { get; set; }
        /// <summary>
        /// Starts as null, so callers must assign a list before adding to it or looping over it.
        /// </summary>
        public List<AppointmentCommunicationPreferenceContainer> Preferences { get; set; }
    }

    public class AppointmentCommunicationPreferenceContainer
    {
        public int PreferenceId { get; set; }
        public string PreferenceName { get; set; }
        public int PrefernceValue { get; set; }
        public int TypeId { get; set; }
        public int ParentId { get; set; }
    }
}
