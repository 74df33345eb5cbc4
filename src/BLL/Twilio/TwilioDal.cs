/*
 * Implements ITwilioDal for phone calls, tracking numbers, call metrics, text logging, appointment
 * confirmations and TLS test records. Each call goes through in one step: a caller's arguments
 * reach a Twilio member, and that member's result or exception comes back with nothing between.
 * The class has no fields and no try/catch, so instances share no state and impose no call order.
 * Null strings, null nullable ids and out-of-range paging values are not checked here. Callers
 * must match each parameter order exactly, because many neighbouring parameters share a type and a
 * swap still compiles.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text;

namespace PELVELIN.BLL.Twilio { public class TwilioDal : ITwilioDal { public List<TwilioPhoneCall> PhoneCallRetrieve(int accountId, string callSID, string from, string to, DateTime start)
        {
            // Every member forwards its arguments unchanged and in the same order to Twilio, and
            // returns its result. Inside this namespace, the simple name Twilio is looked up among
            // the types of PELVELIN.BLL.Twilio before the namespace of that name. Adding or
            // renaming a type called Twilio changes what these calls bind to.
            return Twilio.PhoneCallRetrieve(accountId, callSID, from, to, start);
        }
        /// <summary>
        /// This overload carries a start and end date; the two-argument overload further down has
        /// none, and C# picks between them by the number and types of the arguments alone.
        /// </summary>
        public List<TwilioPhoneCall> PhoneCallsRetrieveByLeadId(int accountId, long leadId, DateTime start, DateTime end)
        {
            return Twilio.PhoneCallsRetrieveByLeadId(accountId, leadId, start, end);
        }
        /// <summary>
        /// Same shape as the dated lead-id overload above, but keyed by an int lead source id
        /// instead of a long lead id.
        /// </summary>
        public List<TwilioPhoneCall> PhoneCallsRetrieveByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end)
        {
            return Twilio.PhoneCallsRetrieveByLeadSourceId(accountId, leadSourceId, start, end);
        }
        /// <summary>
        /// Without dates, any time limit is left entirely to Twilio; this layer adds no default
        /// window.
        /// </summary>
        public List<TwilioPhoneCall> PhoneCallsRetrieveByLeadId(int accountId, long leadId)
        {
            return Twilio.PhoneCallsRetrieveByLeadId(accountId, leadId);
        }
        /// <summary>
        /// Both PhoneSID overloads pass the account id first, so results are keyed by account as
        /// well as by the SID string.
        /// </summary>
        public List<TwilioPhoneCall> PhoneCallsRetrieveByPhoneSID(int accountId, string phoneSID)
        {
            return Twilio.PhoneCallsRetrieveByPhoneSID(accountId, phoneSID);
        }

        public List<TwilioPhoneCall> PhoneCallsRetrieveByPhoneSID(int accountId, string phoneSID, DateTime start, DateTime end)
        {
            return Twilio.PhoneCallsRetrieveByPhoneSID(accountId, phoneSID, start, end);
        }
        /// <summary>
        /// Returns a list, while PhoneCallRetrieveByCallSID further down returns a single
        /// TwilioPhoneCall for the same two arguments; the names differ only in the s of Calls.
        /// </summary>
        public List<TwilioPhoneCall> PhoneCallsRetrieveByCallSID(int accountId, string callSID)
        {
            return Twilio.PhoneCallsRetrieveByCallSID(accountId, callSID);
        }
        /// <summary>
        /// Unlike PhoneCallRetrieve, this search takes no from number, only callSID, to and start.
        /// </summary>
        public List<TwilioPhoneCall> PhoneCallsOutgoingSearch(int accountId, string callSID, string to, DateTime start)
        {
            return Twilio.PhoneCallsOutgoingSearch(accountId, callSID, to, start);
        }
        /// <summary>
        /// Takes leadId as int and no accountId, unlike PhoneCallInsert and PhoneCallUpdate below;
        /// a long lead id needs an explicit cast to call it.
        /// </summary>
        public int InsertPhoneCall(int leadId, int leadSourceId, string statusText, int callDuration, int callActualDuration, string callSID, string recordingSID, string recordingUrl, DateTime timeStamp)
        {
            return Twilio.InsertPhoneCall(leadId, leadSourceId, statusText, callDuration, callActualDuration, callSID, recordingSID, recordingUrl, timeStamp);

        }
        /// <summary>
        /// Keyed by leadActivityId rather than a call SID, yet it returns the same TwilioPhoneCall
        /// type as PhoneCallRetrieveByCallSID.
        /// </summary>
        public TwilioPhoneCall PhoneCallRetrieveById(int accountId, int leadActivityId)
        {
            return Twilio.PhoneCallRetrieveById(accountId, leadActivityId);
        }

        public TwilioPhoneCall PhoneCallRetrieveByCallSID(int accountId, string callSID)
        {
            return Twilio.PhoneCallRetrieveByCallSID(accountId, callSID);
        }


        /// <summary>
        /// Returns a whole TwilioPhoneNumber object rather than a bare id, so callers get whatever
        /// fields Twilio fills in.
        /// </summary>
        public TwilioPhoneNumber GetLeadSourceIdByTwilioNumber(int accountId, string phoneNumber)
        {
            return Twilio.GetLeadSourceIdByTwilioNumber(accountId, phoneNumber);

        }

        /// <summary>
        /// Takes the DAL container type itself, so a PELVELIN.DAL.TwilioPhoneCallContainer must be
        /// built before calling.
        /// </summary>
        public int PhoneCallInsert(int accountId, PELVELIN.DAL.TwilioPhoneCallContainer phoneCall)
        {
            return Twilio.PhoneCallInsert(accountId, phoneCall);
        }

        /// <summary>
        /// status is int?, so null reaches Twilio as null rather than as zero; leadId is long while
        /// activityId, callId and repId are int.
        /// </summary>
        public bool PhoneCallUpdate(long leadId, int accountId, int activityId, int callId, int repId, string callSid, int callDuration, string recordingSid, string recordingUrl, int? status)
        {
            return Twilio.PhoneCallUpdate(leadId, accountId, activityId, callId, repId, callSid, callDuration, recordingSid, recordingUrl, status);
        }
        /// <summary>
        /// Returns nothing, so a caller learns of a failure only if Twilio throws.
        /// </summary>
        public void PhoneCallUpdateTwilioDetails(int accountId, string callSid, double cost, int fullDuration)
        {
            Twilio.PhoneCallUpdateTwilioDetails(accountId, callSid, cost, fullDuration);
        }

        /// <summary>
        /// Parameters run year, day, month and are forwarded in that order, so day 5 of month 3
        /// goes in as (accountId, year, 5, 3).
        /// </summary>
        public int FixPhoneCallDurations(int accountId, int year, int day, int month)
        {
            return Twilio.FixPhoneCallDurations(accountId, year, day, month);
        }

        /// <summary>
        /// Returns TwilioCallDetails rather than TwilioPhoneCall for the same inputs as
        /// PhoneCallsRetrieveByLeadSourceId.
        /// </summary>
        public List<TwilioCallDetails> CallDetailsByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end)
        {
            return Twilio.CallDetailsByLeadSourceId(accountId, leadSourceId, start, end);
        }

        /// <summary>
        /// Void, like PhoneCallUpdateTwilioDetails; the called number goes through as a string
        /// beside the callSid and timestamp.
        /// </summary>
        public void PhoneCallInsertTemporaryInformation(int accountId, string callSid, string called, DateTime timestamp)
        {
            Twilio.PhoneCallInsertTemporaryInformation(accountId, callSid, called, timestamp);
        }

        /// <summary>
        /// The one-argument overload has no date window; the three-argument one below adds start
        /// and end.
        /// </summary>
        public TwilioAccountMetrics AccountMetricsRetrieveByAccountId(int accountId)
        {
            return Twilio.AccountMetricsRetrieveByAccountId(accountId);
        }

        public TwilioAccountMetrics AccountMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end)
        {
            return Twilio.AccountMetricsRetrieveByAccountId(accountId, start, end);
        }

        /// <summary>
        /// As with account metrics, the dated and undated overloads differ only by the start and
        /// end arguments.
        /// </summary>
        public List<TwilioLeadSourceMetrics> LeadSourceMetricsRetrieveByAccountId(int accountId)
        {
            return Twilio.LeadSourceMetricsRetrieveByAccountId(accountId);
        }

        public List<TwilioLeadSourceMetrics> LeadSourceMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end)
        {
            return Twilio.LeadSourceMetricsRetrieveByAccountId(accountId, start, end);
        }

        /// <summary>
        /// Unique metrics come only in the dated form; there is no account-only overload.
        /// </summary>
        public List<TwilioLeadSourceUniqueMetrics> LeadSourceUniqueMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end)
        {
            return Twilio.LeadSourceUniqueMetricsRetrieveByAccountId(accountId, start, end);
        }

        /// <summary>
        /// Takes no account id, only the called number and the account SID string, in that order.
        /// </summary>
        public TwilioPhoneNumber RetrieveTwilioNumberForIncomingCall(string toPhone, string accountSID)
        {
            return Twilio.RetrieveTwilioNumberForIncomingCall(toPhone, accountSID);
        }

        public TwilioPhoneNumber RetrieveTwilioNumberByPhoneNumber(string phoneNumber)
        {
            return Twilio.RetrieveTwilioNumberByPhoneNumber(phoneNumber);
        }

        /// <summary>
        /// Parameter order is locationId then accountId, the reverse of most members here; swapping
        /// the two ints still compiles.
        /// </summary>
        public TwilioPhoneNumber RetrieveTextingPhoneNumberByLocation(int locationId, int accountId)
        {
            return Twilio.RetrieveTextingPhoneNumberByLocation(locationId, accountId);
        }

        /// <summary>
        /// phoneId is nullable and goes through as null when absent, leaving Twilio to choose among
        /// the three keys.
        /// </summary>
        public TwilioPhoneNumberSummary RetrieveTwilioNumberInformation(int? phoneId, string phoneSid, string accountSid)
        {
            return Twilio.RetrieveTwilioNumberInformation(phoneId, phoneSid, accountSid);
        }

        #region Numbers Maintenance

        public List<TwilioPhoneNumberSummary> PhoneNumbersRetrieveActiveByAccount(int accountId)
        {
            // Unlike the other members, this reads directly from PELVELIN.DAL.SiteProvider.Twilio.
            // It then converts the container collection into summaries through Twilio.
            return Twilio.GetTwilioPhoneNumberSummaryCollectionFromContainerCollection(PELVELIN.DAL.SiteProvider.Twilio.PhoneNumberSummaryIsActiveAndAccountId(accountId));
        }

        /// <summary>
        /// Nineteen arguments are forwarded by position; runs of same-typed parameters (the string
        /// numbers, the bool? flags, the int? ids) mean a reordering in either signature compiles
        /// without error.
        /// </summary>
        public int TwilioNumberInsert(int accountId, int repId, int leadSourceId, int phoneTypeId, string twilioNumber, string forwardedNumber, string phoneSid, string areaCode, string stateAbbr, string subLeadSource, int? locationId, bool? greetingsOn, bool? whispersOn, bool? recordingsOn, int? greetingId, int? whisperTypeId, string customWhisperText, int? referrerId, bool? enableText)
        {
            return Twilio.TwilioNumberInsert(accountId, repId, leadSourceId, phoneTypeId, twilioNumber, forwardedNumber, phoneSid, areaCode, stateAbbr, subLeadSource, locationId, greetingsOn, whispersOn, recordingsOn, greetingId, whisperTypeId, customWhisperText, referrerId, enableText);
        }

        /// <summary>
        /// Returns the count from Twilio as is; nothing here clamps or caches it.
        /// </summary>
        public int TwilioNumberActiveCount(int accountId)
        {
            return Twilio.TwilioNumberActiveCount(accountId);
        }

        public bool TwilioNumberExists(string phoneSid, string accountSid)
        {
            return Twilio.TwilioNumberExists(phoneSid, accountSid);
        }

        /// <summary>
        /// Here greetingsOn, whispersOn and recordingsOn are plain bool, so every update sends a
        /// value for each, while the insert above takes them as bool?.
        /// </summary>
        public bool TwilioNumberUpdate(int phoneId, int accountId, int? leadSourceId, int? phoneTypeId, int? greetingId, string twilioNumber, string forwardedNumber, string areaCode, string stateAbbr, string subSourceName, int? locationId, bool greetingsOn, bool whispersOn, bool recordingsOn, int? referrerId, bool? enableText)
        {
            return Twilio.TwilioNumberUpdate(phoneId, accountId, leadSourceId, phoneTypeId, greetingId, twilioNumber, forwardedNumber, areaCode, stateAbbr, subSourceName, locationId, greetingsOn, whispersOn, recordingsOn, referrerId, enableText);
        }


        /// <summary>
        /// repId goes through with phoneId and accountId; the bool result is Twilio's.
        /// </summary>
        public bool TwilioNumberDelete(int phoneId, int accountId, int repId)
        {
            return Twilio.TwilioNumberDelete(phoneId, accountId, repId);
        }

        /// <summary>
        /// Add and remove take the same three ints in the same order, phoneId, greetingId,
        /// accountId, with accountId last.
        /// </summary>
        public bool TwilioNumberAddGreeting(int phoneId, int greetingId, int accountId)
        {
            return Twilio.TwilioNumberAddGreeting(phoneId, greetingId, accountId);
        }

        public bool TwilioNumberRemoveGreeting(int phoneId, int greetingId, int accountId)
        {
            return Twilio.TwilioNumberRemoveGreeting(phoneId, greetingId, accountId);
        }

        /// <summary>
        /// totalCount is an out parameter passed straight through, so its value is whatever
        /// Twilio.QueryForPhoneNumbers assigns; pageIndex 2 with pageSize 25 reaches Twilio as
        /// those two numbers, not as an offset.
        /// </summary>
        public List<TwilioPhoneNumberSummary> QueryForPhoneNumbers(int accountId, int? leadSourceId, string twilioNumber, string forwardedNumber, string locationName, int phoneTypeId, string areaCode, bool? greetings, bool? whispers, bool? recordings, int sortBy, bool isDesc, int pageIndex, int pageSize, out int totalCount)
        {
            return Twilio.QueryForPhoneNumbers(accountId, leadSourceId, twilioNumber, forwardedNumber, locationName, phoneTypeId, areaCode, greetings, whispers, recordings, sortBy, isDesc, pageIndex, pageSize, out totalCount);
        }
        /// <summary>
        /// accountId comes before PhoneId here, the reverse of TwilioNumberDelete.
        /// </summary>
        public TwilioPhoneNumber RetrieveTwilioNumberByPhoneId(int accountId, int PhoneId)
        {
            return Twilio.RetrieveTwilioNumberByPhoneId(accountId, PhoneId);
        }


        #endregion

        #region Text Message Logging
        /// <summary>
        /// Keyed by a long leadId with no accountId; messageSID is the last argument.
        /// </summary>
        public int TwilioTextMessageSent_AddLog(long leadId, int messageTypeId, string status, string toNumber, string fromNumber, string message, string messageSID)
        {
            return Twilio.TwilioTextMessageSent_AddLog(leadId, messageTypeId, status, toNumber, fromNumber, message, messageSID);
        }
        #endregion

        #region Sms appointment confirmation
        /// <summary>
        /// Takes accountId, unlike the two AppointmentConfirmation members below, which take only
        /// long lead and appointment ids.
        /// </summary>
        public int Twilio_Sms_LeadActivity_And_SessionLookup_Add(long leadId, int accountId, string toNumber, long apptId, DateTime apptTimeStamp, int activityTypeId, string message)
        {
            return Twilio.Twilio_Sms_LeadActivity_And_SessionLookup_Add(leadId, accountId, toNumber, apptId, apptTimeStamp, activityTypeId, message);
        }

        /// <summary>
        /// activityId is long here, while other members in this class take activity ids as int.
        /// </summary>
        public bool AppointmentConfirmation_Update(long leadId, long activityId, long appointmentId, int activityTypeId, string newMessage)
        {
            return Twilio.AppointmentConfirmation_Update(leadId, activityId, appointmentId, activityTypeId, newMessage);
        }

        public bool AppointmentConfirmation_IsManaged(long leadId, long appointmentId)
        {
            return Twilio.AppointmentConfirmation_IsManaged(leadId, appointmentId);
        }
        #endregion

        #region TLS Testing

        /// <summary>
        /// Takes and returns the DAL TLSTestContainer type directly, with no BLL type in between.
        /// </summary>
        public void InsertTLSTest(PELVELIN.DAL.TLSTestContainer container)
        {
            Twilio.InsertTLSTest(container);
        } // END InsertTLSTest

        /// <summary>
        /// Paging values go through as given, with no bounds check at this layer.
        /// </summary>
        public List<PELVELIN.DAL.TLSTestContainer> RetrieveTLSTests(int pageIndex, int pageSize)
        {
            return Twilio.RetrieveTLSTests(pageIndex, pageSize);
        } // END RetrieveTLSTests

        /// <summary>
        /// Takes no arguments, so the purge is not limited to one account.
        /// </summary>
        public void PurgeTLSTests()
        {
            Twilio.PurgeTLSTests();
        } // END PurgeTLSTests()
        #endregion
    }
}
