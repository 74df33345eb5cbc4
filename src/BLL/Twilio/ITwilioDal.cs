/*
 * Declares the data-access contract for Twilio telephony data. It covers phone call records and
 * their lead links, account and lead source call metrics, tracked Twilio numbers with greetings
 * and paged search, text message logs, appointment confirmation records tied to SMS activity, and
 * TLS test records. Most methods take accountId first, and several come in pairs of unbounded and
 * DateTime-range overloads. Calls are identified by call SID or activity id; numbers are
 * identified by phone id, phone SID or the number string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELVELIN.BLL.Twilio
{
    public interface ITwilioDal
    {

        List<TwilioPhoneCall> PhoneCallRetrieve(int accountId, string callSID, string from, string to, DateTime start);
        List<TwilioPhoneCall> PhoneCallsRetrieveByLeadId(int accountId, long leadId, DateTime start, DateTime end);
        List<TwilioPhoneCall> PhoneCallsRetrieveByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end);
        List<TwilioPhoneCall> PhoneCallsRetrieveByLeadId(int accountId, long leadId);
        List<TwilioPhoneCall> PhoneCallsRetrieveByPhoneSID(int accountId, string phoneSID);
        List<TwilioPhoneCall> PhoneCallsRetrieveByPhoneSID(int accountId, string phoneSID, DateTime start, DateTime end);
        List<TwilioPhoneCall> PhoneCallsRetrieveByCallSID(int accountId, string callSID);
        List<TwilioPhoneCall> PhoneCallsOutgoingSearch(int accountId, string callSID, string to, DateTime start);
        /// <summary>
        /// Inserts a call from individual values with no account id, unlike PhoneCallInsert, which
        /// takes accountId and a container.
        /// </summary>
        int InsertPhoneCall(int leadId, int leadSourceId, string statusText, int callDuration, int callActualDuration, string callSID, string recordingSID, string recordingUrl, DateTime timeStamp);

        TwilioPhoneCall PhoneCallRetrieveById(int accountId, int leadActivityId);
        TwilioPhoneCall PhoneCallRetrieveByCallSID(int accountId, string callSID);
        TwilioPhoneNumber GetLeadSourceIdByTwilioNumber(int accountId, string phoneNumber);

        int PhoneCallInsert(int accountId, DAL.TwilioPhoneCallContainer phoneCall);
        /// <summary>
        /// status is nullable, so it can be left null while the other call details are updated.
        /// </summary>
        bool PhoneCallUpdate(long leadId, int accountId, int activityId, int callId, int repId, string callSid, int callDuration, string recordingSid, string recordingUrl, Nullable<int> status);
        void PhoneCallUpdateTwilioDetails(int accountId, string callSid, double cost, int fullDuration);
        /// <summary>
        /// Takes year, day, month in that order rather than year, month, day, so positional
        /// arguments must follow this order.
        /// </summary>
        int FixPhoneCallDurations(int accountId, int year, int day, int month);
        List<TwilioCallDetails> CallDetailsByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end);
        void PhoneCallInsertTemporaryInformation(int accountId, string callSid, string called, DateTime timestamp);

        TwilioAccountMetrics AccountMetricsRetrieveByAccountId(int accountId);
        TwilioAccountMetrics AccountMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end);
        List<TwilioLeadSourceMetrics> LeadSourceMetricsRetrieveByAccountId(int accountId);
        List<TwilioLeadSourceMetrics> LeadSourceMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end);
        List<TwilioLeadSourceUniqueMetrics> LeadSourceUniqueMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end);

        /// <summary>
        /// Resolves the tracked number for an incoming call from the called number and the Twilio
        /// account SID, without any local account id.
        /// </summary>
        TwilioPhoneNumber RetrieveTwilioNumberForIncomingCall(string toPhone, string accountSID);
        TwilioPhoneNumber RetrieveTwilioNumberByPhoneNumber(string phoneNumber);
        // retrieve phone number for texting
        TwilioPhoneNumber RetrieveTextingPhoneNumberByLocation(int locationId, int accountId);
        /// <summary>
        /// phoneId is nullable, so a number can be identified by phone SID and account SID alone.
        /// </summary>
        TwilioPhoneNumberSummary RetrieveTwilioNumberInformation(int? phoneId, string phoneSid, string accountSid);
        List<TwilioPhoneNumberSummary> PhoneNumbersRetrieveActiveByAccount(int accountId);
        /// <summary>
        /// Every argument after subLeadSource is nullable or a string, so those settings can be
        /// left out at insert.
        /// </summary>
        int TwilioNumberInsert(int accountId, int repId, int leadSourceId, int phoneTypeId, string twilioNumber, string forwardedNumber, string phoneSid, string areaCode, string stateAbbr, string subLeadSource, int? locationId, bool? greetingsOn, bool? whispersOn, bool? recordingsOn, int? greetingId, int? whisperTypeId, string customWhisperText, int? referrerId, bool? textEnable);
        int TwilioNumberActiveCount(int accountId);
        bool TwilioNumberExists(string phoneSid, string accountSid);
        /// <summary>
        /// Unlike insert, greetingsOn, whispersOn and recordingsOn are plain bools here, so every
        /// update supplies them; the id fields and enableText stay nullable.
        /// </summary>
        bool TwilioNumberUpdate(int phoneId, int accountId, int? leadSourceId, int? phoneTypeId, int? greetingId, string twilioNumber, string forwardedNumber, string areaCode, string stateAbbr, string subSourceName, int? locationId, bool greetingsOn, bool whispersOn, bool recordingsOn, int? referrerId, bool? enableText);
        bool TwilioNumberDelete(int phoneId, int accountId, int repId);
        bool TwilioNumberAddGreeting(int phoneId, int greetingId, int accountId);
        bool TwilioNumberRemoveGreeting(int phoneId, int greetingId, int accountId);
        /// <summary>
        /// sortBy, isDesc, pageIndex and pageSize shape the returned page, and totalCount is handed
        /// back through an out parameter alongside it.
        /// </summary>
        List<TwilioPhoneNumberSummary> QueryForPhoneNumbers(int accountId, int? leadSourceId, string twilioNumber, string forwardedNumber, string locationName, int phoneTypeId, string areaCode, bool? greetings, bool? whispers, bool? recordings, int sortBy, bool isDesc, int pageIndex, int pageSize, out int totalCount);
        TwilioPhoneNumber RetrieveTwilioNumberByPhoneId(int accountId, int PhoneId);



        int TwilioTextMessageSent_AddLog(long leadId, int messageTypeId, string status, string toNumber, string fromNumber, string message, string messageSID);
        /// <summary>
        /// Takes the appointment id and its timestamp, along with the message and activity type, in
        /// a single call for a lead.
        /// </summary>
        int Twilio_Sms_LeadActivity_And_SessionLookup_Add(long leadId, int accountId, string toNumber, long apptId, DateTime apptTimeStamp, int activityTypeId, string message);



        bool AppointmentConfirmation_Update(long leadId, long activityId, long appointmentId, int activityTypeId, string newMessage);
        bool AppointmentConfirmation_IsManaged(long leadId, long appointmentId);


        void InsertTLSTest(DAL.TLSTestContainer container);
        /// <summary>
        /// TLS tests are read in pages by index and size. PurgeTLSTests takes no arguments, so
        /// nothing limits its scope.
        /// </summary>
        List<DAL.TLSTestContainer> RetrieveTLSTests(int pageIndex, int pageSize);
        void PurgeTLSTests();
    }
}
