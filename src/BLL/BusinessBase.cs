namespace PELVELIN.BLL
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Caching;

    /// <summary>
    /// Base of the BLL classes: the cache they share and the purge of its items by key prefix.
    /// </summary>
    public abstract class BusinessBase
    {
        /// <summary>
        /// The communication types that CommunicationSentContainer.CommunicationTypeId holds; the same
        /// numbers as Communication.MessageTypes.
        /// </summary>
        public enum CommunicationType
        {
            Email = Communication.MessageTypes.Email,
            Text = Communication.MessageTypes.SMS,
            Voice = Communication.MessageTypes.VoiceMessage
        }

        /// <summary>
        /// The application's cache; HttpRuntime's, so it also works where there is no HTTP request.
        /// </summary>
        public static Cache Cache
        {
            get { return HttpRuntime.Cache; }
        }

        /// <summary>
        /// Removes every cached item whose key starts with prefix; an empty prefix removes them all.
        /// </summary>
        public static void PurgeCacheItems(string prefix)
        {
            List<string> keys = new List<string>();
            foreach (DictionaryEntry item in Cache)
            {
                string key = (string)item.Key;
                if (key.StartsWith(prefix ?? string.Empty, StringComparison.Ordinal))
                {
                    keys.Add(key);
                }
            }

            foreach (string key in keys)
            {
                Cache.Remove(key);
            }
        }
    }
}
