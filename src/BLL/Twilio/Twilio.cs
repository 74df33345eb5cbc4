/*
 * Business-layer facade over SiteProvider.Twilio for call records, tracking phone numbers,
 * greetings, usage metrics, SMS logs and TLS test rows. Most public methods pass their arguments
 * to a single provider call, often filling unused filter slots with 0, empty strings or
 * DateTime.MinValue/MaxValue to mean "no filter on this field". They then turn the returned data
 * containers into entity objects through the mapping helpers in the container wrapper region. A
 * few single-record lookups first read the Cache indexer when Twilio caching is enabled in
 * ConfigManager settings, but nothing here writes to that cache. Two string helpers at the end
 * reformat phone numbers.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using PELVELIN.BLL;
using PELVELIN.DAL;

namespace PELVELIN.BLL.Twilio
{
	/// <summary>
	/// Static entry points for Twilio data plus a small instance form holding an id and two phone
	/// numbers; every method except the constructors is static and keeps no state between calls.
	/// </summary>
	public class Twilio : TwilioBase
	{
		#region Constructors

		/// <summary>
		/// Leaves Id, ToPhone and FromPhone at their default values.
		/// </summary>
		public Twilio()
		{
		}

		/// <summary>
		/// Sets the only instance values this class assigns; none of the static methods read them.
		/// </summary>
		public Twilio(Int32 id, string toPhone, string fromPhone)
		{
			Id = id;
			ToPhone = toPhone;
			FromPhone = fromPhone;
		}

		#endregion Constructors

		#region Methods

		/// <summary>
		/// Searches calls by call SID on or after start; lead, lead source and activity filters are
		/// passed as 0 and the phone SID as empty, so only the account, call SID and date bounds
		/// narrow the result.
		/// </summary>
		public static List<TwilioPhoneCall> PhoneCallRetrieve(int accountId, string callSID, string from, string to, DateTime start)
		{
			List<TwilioPhoneCall> tmpEntityCollection = new List<TwilioPhoneCall>();
			// The upper bound is always DateTime.MaxValue, so the search has no end date; passing
			// DateTime.MinValue as start gives the call SID's whole history.
			DateTime end = DateTime.MaxValue;
			
			if (start > DateTime.MinValue)
			{
				start.AddMinutes(10);
				start.AddMinutes(-10);
			}

			// The provider list is mapped element by element, so a null container inside it
			// becomes a null entry in the result.
			return GetTwilioPhoneCallCollectionFromContainerCollection(SiteProvider.Twilio.PhoneCallSearchByFilter(accountId, 0, 0, 0, string.Empty, callSID, start, end));
		}

		/// <summary>
		/// The lead id goes in the second filter slot and the caller's range in the last two; the
		/// phone SID and call SID filters are left empty.
		/// </summary>
		public static List<TwilioPhoneCall> PhoneCallsRetrieveByLeadId(int accountId, long leadId, DateTime start, DateTime end)
		{
			List<TwilioPhoneCall> tmpEntityCollection = new List<TwilioPhoneCall>();
			string cacheKey = string.Format("PhoneCallsRetrieveByLeadId_{0}_{1}_{2}_{3}", accountId, leadId, start, end);
			tmpEntityCollection = GetTwilioPhoneCallCollectionFromContainerCollection(SiteProvider.Twilio.PhoneCallSearchByFilter(accountId, leadId, 0, 0, string.Empty, string.Empty, start, end));
			return tmpEntityCollection;
		}

		/// <summary>
		/// Same search as the lead form, but the lead source id fills the third slot and the lead
		/// slot stays 0.
		/// </summary>
		public static List<TwilioPhoneCall> PhoneCallsRetrieveByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end)
		{
			List<TwilioPhoneCall> tmpEntityCollection = new List<TwilioPhoneCall>();
			string cacheKey = string.Format("PhoneCallsRetrieveByLeadSourceId_{0}_{1}_{2}_{3}", accountId, leadSourceId, start, end);

			tmpEntityCollection = GetTwilioPhoneCallCollectionFromContainerCollection(SiteProvider.Twilio.PhoneCallSearchByFilter(accountId, 0, leadSourceId, 0, string.Empty, string.Empty, start, end));
			return tmpEntityCollection;
		}

		/// <summary>
		/// The undated overload passes MinValue..MaxValue, so the date range filters nothing and
		/// all calls for the lead come back.
		/// </summary>
		public static List<TwilioPhoneCall> PhoneCallsRetrieveByLeadId(int accountId, long leadId)
		{
			List<TwilioPhoneCall> tmpEntityCollection = new List<TwilioPhoneCall>();
			string cacheKey = string.Format("PhoneCallsRetrieveByLeadId_{0}_{1}", accountId, leadId);
			tmpEntityCollection = GetTwilioPhoneCallCollectionFromContainerCollection(SiteProvider.Twilio.PhoneCallSearchByFilter(accountId, leadId, 0, 0, string.Empty, string.Empty, DateTime.MinValue, DateTime.MaxValue));
			return tmpEntityCollection;
		}

		/// <summary>
		/// The phone SID goes in the fifth, string slot with the call SID empty, over the full date
		/// range.
		/// </summary>
		public static List<TwilioPhoneCall> PhoneCallsRetrieveByPhoneSID(int accountId, string phoneSID)
		{
			List<TwilioPhoneCall> tmpEntityCollection = new List<TwilioPhoneCall>();
			string cacheKey = string.Format("PhoneCallsRetrieveByLeadId_{0}_{1}", accountId, phoneSID);
			tmpEntityCollection = GetTwilioPhoneCallCollectionFromContainerCollection(SiteProvider.Twilio.PhoneCallSearchByFilter(accountId, 0, 0, 0, phoneSID, string.Empty, DateTime.MinValue, DateTime.MaxValue));
			return tmpEntityCollection;
		}

		/// <summary>
		/// Same phone SID search limited to the caller's start and end.
		/// </summary>
		public static List<TwilioPhoneCall> PhoneCallsRetrieveByPhoneSID(int accountId, string phoneSID, DateTime start, DateTime end)
		{
			List<TwilioPhoneCall> tmpEntityCollection = new List<TwilioPhoneCall>();
			string cacheKey = string.Format("PhoneCallsRetrieveByLeadId_{0}_{1}_{2}_{3}", accountId, phoneSID, start, end);
			tmpEntityCollection = GetTwilioPhoneCallCollectionFromContainerCollection(SiteProvider.Twilio.PhoneCallSearchByFilter(accountId, 0, 0, 0, phoneSID, string.Empty, start, end));
			return tmpEntityCollection;
		}


		/// <summary>
		/// Returns a list from the general filter search, whereas PhoneCallRetrieveByCallSID uses a
		/// dedicated provider query and returns one entity.
		/// </summary>
		public static List<TwilioPhoneCall> PhoneCallsRetrieveByCallSID(int accountId, string callSID)
		{
			List<TwilioPhoneCall> tmpEntityCollection = new List<TwilioPhoneCall>();
			tmpEntityCollection = GetTwilioPhoneCallCollectionFromContainerCollection(SiteProvider.Twilio.PhoneCallSearchByFilter(accountId, 0, 0, 0, string.Empty, callSID, DateTime.MinValue, DateTime.MaxValue));
			return tmpEntityCollection;
		}

		/// <summary>
		/// Uses a separate provider query that takes the call SID, destination number and start
		/// time directly instead of the general filter.
		/// </summary>
		public static List<TwilioPhoneCall> PhoneCallsOutgoingSearch(int accountId, string callSID, string to, DateTime start)
		{
			List<TwilioPhoneCall> tmpEntityCollection = new List<TwilioPhoneCall>();
			tmpEntityCollection = GetTwilioPhoneCallCollectionFromContainerCollection(SiteProvider.Twilio.PhoneCallOutgoingSearch(accountId, callSID, to, start));
			return tmpEntityCollection;
		}

		/// <summary>
		/// Passes every value straight through and returns the provider's integer result;
		/// callActualDuration is forwarded as given.
		/// </summary>
		public static int InsertPhoneCall(int leadId, int leadSourceId, string statusText, int callDuration, int callActualDuration, string callSID, string recordingSID, string recordingUrl, DateTime timeStamp)
		{
			return SiteProvider.Twilio.PhoneCallInsert(leadId, leadSourceId, statusText, callDuration, callActualDuration, callSID, recordingSID, recordingUrl, timeStamp);
		}

		/// <summary>
		/// The activity id fills the fourth filter slot. Only the first returned row is used, and
		/// when nothing matches the caller gets a blank new TwilioPhoneCall rather than null.
		/// </summary>
		public static TwilioPhoneCall PhoneCallRetrieveById(int accountId, int leadActivityId)
		{
			TwilioPhoneCall tempEntity = new TwilioPhoneCall();
			string cacheKey = string.Format("PhoneCallRetrieveById_{0}_{1}", accountId, leadActivityId);

			var containerCollection = SiteProvider.Twilio.PhoneCallSearchByFilter(accountId, 0, 0, leadActivityId, string.Empty, string.Empty, DateTime.MinValue, DateTime.MaxValue);
			if (containerCollection.Count > 0) {
				tempEntity = GetTwilioPhoneCallFromContainer(containerCollection[0]);
			}
			
			return tempEntity;
		}

		/// <summary>
		/// The new entity is replaced by the mapping result, so if the provider returns a null
		/// container this method returns null.
		/// </summary>
		public static TwilioPhoneCall PhoneCallRetrieveByCallSID(int accountId, string callSID)
		{
			TwilioPhoneCall tempEntity = new TwilioPhoneCall();
			tempEntity = GetTwilioPhoneCallFromContainer(SiteProvider.Twilio.PhoneCallByCallSID(accountId, callSID));
			return tempEntity;
		}

		/// <summary>
		/// Returns the mapped number record for the account and number, or null when the provider
		/// returns no container.
		/// </summary>
		public static TwilioPhoneNumber GetLeadSourceIdByTwilioNumber(int accountId, string phoneNumber)
		{
			return GetTwilioPhoneNumberFromContainer(SiteProvider.Twilio.GetByPhoneNumber(accountId, phoneNumber));
		}

		/// <summary>
		/// Maps container fields onto InsertPhoneCall's positional arguments: ContactStatusText
		/// becomes the status text and LeadId is cast to int.
		/// </summary>
		public static int PhoneCallInsert(int accountId, TwilioPhoneCallContainer phoneCall)
		{
			// The container holds no actual duration, so 0 is sent and the provider leaves it off.
			return InsertPhoneCall((int)phoneCall.LeadId, phoneCall.LeadSourceId, phoneCall.ContactStatusText, phoneCall.CallDuration, 0,
				phoneCall.CallSID, phoneCall.RecordingSID, phoneCall.RecordingUrl, phoneCall.TimeStamp);
		}

		/// <summary>
		/// Forwards every argument, including a null status, unchanged and returns the provider's
		/// success flag.
		/// </summary>
		public static bool PhoneCallUpdate(long leadId, int accountId, int activityId, int callId, int repId, string callSid, int callDuration, string recordingSid, string recordingUrl, int? status)
		{
			return SiteProvider.Twilio.PhoneCallUpdate(leadId, accountId, activityId, callId, repId, callSid, callDuration, recordingSid, recordingUrl, status);
		}

		/// <summary>
		/// Writes cost and full duration for the call identified by account and call SID; nothing
		/// is returned to show whether a row matched.
		/// </summary>
		public static void PhoneCallUpdateTwilioDetails(int accountId, string callSid, double cost, int fullDuration)
		{
			SiteProvider.Twilio.UpdateCallDetails(accountId, callSid, cost, fullDuration);
		}

		public static int FixPhoneCallDurations(int accountId, int year, int day, int month)
		{
			int retVal = 0;

			return retVal;
		}

		/// <summary>
		/// If either bound is a sentinel, both are replaced, so a real start paired with end =
		/// MaxValue searches the full MinValue..MaxValue range and the start is not applied.
		/// </summary>
		public static List<TwilioCallDetails> CallDetailsByLeadSourceId(int accountId, int leadSourceId, DateTime start, DateTime end)
		{
			List<TwilioCallDetails> tmpEntityCollection = new List<TwilioCallDetails>();

			// Only a pair of real dates on both sides reaches the else branch and limits the
			// query.
			if (start == DateTime.MinValue || end == DateTime.MaxValue) {
				tmpEntityCollection = GetTwilioCallDetailsCollectionFromContainerCollection(SiteProvider.Twilio.CallDetailsByLeadSource(accountId, leadSourceId, DateTime.MinValue, DateTime.MaxValue));
			} else {
				tmpEntityCollection = GetTwilioCallDetailsCollectionFromContainerCollection(SiteProvider.Twilio.CallDetailsByLeadSource(accountId, leadSourceId, start, end));
			}

			return tmpEntityCollection;
		}

		/// <summary>
		/// Stores a provisional row keyed by call SID with the called number and timestamp, with no
		/// return value.
		/// </summary>
		public static void PhoneCallInsertTemporaryInformation(int accountId, string callSid, string called, DateTime timestamp)
		{
			SiteProvider.Twilio.PhoneCallInsertTemporary(accountId, callSid, called, timestamp);
		}

		#endregion Methods

		#region Account Metrics

		/// <summary>
		/// The undated overload asks for metrics over MinValue..MaxValue, which is the whole
		/// history.
		/// </summary>
		public static TwilioAccountMetrics AccountMetricsRetrieveByAccountId(int accountId)
		{
			return GetTwilioAccountMetricsFromContainer(SiteProvider.Twilio.GetAccountMetricsByAccountId(accountId, DateTime.MinValue, DateTime.MaxValue));
		}

		/// <summary>
		/// Passes the caller's range through; the mapper returns null if the provider returns no
		/// container.
		/// </summary>
		public static TwilioAccountMetrics AccountMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end)
		{
			return GetTwilioAccountMetricsFromContainer(SiteProvider.Twilio.GetAccountMetricsByAccountId(accountId, start, end));
		}

		/// <summary>
		/// Per-lead-source metrics over the full date range, one entity per provider row.
		/// </summary>
		public static List<TwilioLeadSourceMetrics> LeadSourceMetricsRetrieveByAccountId(int accountId)
		{
			return GetTwilioLeadSourceMetricsCollectionFromContainerCollection(SiteProvider.Twilio.GetLeadSourceMetricsByAccountId(accountId, DateTime.MinValue, DateTime.MaxValue));
		}

		/// <summary>
		/// Same as the undated form but limited to start..end.
		/// </summary>
		public static List<TwilioLeadSourceMetrics> LeadSourceMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end)
		{
			return GetTwilioLeadSourceMetricsCollectionFromContainerCollection(SiteProvider.Twilio.GetLeadSourceMetricsByAccountId(accountId, start, end));
		}

		/// <summary>
		/// The unique-call variant has only a dated form, so callers wanting all history must pass
		/// MinValue and MaxValue themselves.
		/// </summary>
		public static List<TwilioLeadSourceUniqueMetrics> LeadSourceUniqueMetricsRetrieveByAccountId(int accountId, DateTime start, DateTime end)
		{
			return GetTwilioLeadSourceUniqueMetricsCollectionFromContainerCollection(SiteProvider.Twilio.GetLeadSourceUniqueMetricsByAccountId(accountId, start, end));
		}

		#endregion Account Metrics

		#region Phones

		/// <summary>
		/// Looks the number up by destination phone and account SID through a different provider
		/// overload, and never reads the cache.
		/// </summary>
		public static TwilioPhoneNumber RetrieveTwilioNumberForIncomingCall(string toPhone, string accountSID)
		{
			string cacheKey = string.Format("TwilioNumberSingle_PhoneNum_{0}", toPhone);
			return GetTwilioPhoneNumberFromContainer(SiteProvider.Twilio.GetByPhoneNumber(toPhone, accountSID));
		}

		/// <summary>
		/// Uses the cache only when caching is enabled and an entry exists under
		/// TwilioNumberSingle_PhoneNum_{number}. Otherwise it fetches from the provider and returns
		/// the result without storing it.
		/// </summary>
		public static TwilioPhoneNumber RetrieveTwilioNumberByPhoneNumber(string phoneNumber)
		{
			TwilioPhoneNumber tempEntity = null;
			string cacheKey = string.Format("TwilioNumberSingle_PhoneNum_{0}", phoneNumber);
			// The && short-circuits, so when caching is disabled the Cache indexer is never read.
			if (ConfigManager.Settings.Twilio.EnableCaching && Cache[cacheKey] != null) {
				tempEntity = (TwilioPhoneNumber)Cache[cacheKey];
			} else {
				tempEntity = GetTwilioPhoneNumberFromContainer(SiteProvider.Twilio.GetByPhoneNumber(phoneNumber));
			}
			return tempEntity;
		}

		/// <summary>
		/// Any of the three identifiers may be supplied; they are passed through unchanged, with
		/// phoneId allowed to be null.
		/// </summary>
		public static TwilioPhoneNumberSummary RetrieveTwilioNumberInformation(int? phoneId, string phoneSid, string accountSid)
		{
			return GetTwilioPhoneNumberSummaryFromContainer(SiteProvider.Twilio.PhoneNumberSummaryRetrieve(phoneId, phoneSid, accountSid));
		}
		
		/// <summary>
		/// The cache key puts accountId before locationId even though the parameters come in the
		/// opposite order, so account 5 with location 9 reads "Text_5_9".
		/// </summary>
		public static TwilioPhoneNumber RetrieveTextingPhoneNumberByLocation(int locationId, int accountId)
		{
			TwilioPhoneNumber tempEntity = null;
			string cacheKey = string.Format("Text_{0}_{1}", accountId, locationId);
			if (ConfigManager.Settings.Twilio.EnableCaching && Cache[cacheKey] != null) {
				tempEntity = (TwilioPhoneNumberSummary)Cache[cacheKey];
			} else {
				tempEntity = GetTwilioPhoneNumberFromContainer(SiteProvider.Twilio.RetrieveTextingPhoneNumberByLocation(locationId, accountId));
			}
			return tempEntity;
		}

		/// <summary>
		/// Returns summaries, not full number entities, for the account's active numbers.
		/// </summary>
		public static List<TwilioPhoneNumberSummary> PhoneNumbersRetrieveActiveByAccount(int accountId)
		{
			return GetTwilioPhoneNumberSummaryCollectionFromContainerCollection(SiteProvider.Twilio.PhoneNumberSummaryIsActiveAndAccountId(accountId));
		}

		/// <summary>
		/// Forwards all fields and returns the provider's integer result; the nullable flags and
		/// ids are passed as given, null included.
		/// </summary>
		public static int TwilioNumberInsert(int accountId, int repId, int leadSourceId, int phoneTypeId, string twilioNumber, string forwardedNumber, string phoneSid, string areaCode, string stateAbbr, string subLeadSource, int? locationId, bool? greetingsOn, bool? whispersOn, bool? recordingsOn, int? greetingId, int? whisperTypeId, string customWhisperText, int? referrerId, bool? enableText)
		{
			return SiteProvider.Twilio.PhoneNumberAdd(accountId, repId, leadSourceId, phoneTypeId, twilioNumber, forwardedNumber, phoneSid, areaCode, stateAbbr, subLeadSource, locationId, greetingsOn, whispersOn, recordingsOn, greetingId, whisperTypeId, customWhisperText, referrerId, enableText);
		}

		/// <summary>
		/// Returns the provider's count unchanged.
		/// </summary>
		public static int TwilioNumberActiveCount(int accountId)
		{
			int tempEntity = 0;
			tempEntity = SiteProvider.Twilio.PhoneNumberActiveCount(accountId);
			return tempEntity;
		}

		/// <summary>
		/// Checks by phone SID and account SID only, with no account id involved.
		/// </summary>
		public static bool TwilioNumberExists(string phoneSid, string accountSid)
		{
			bool tempEntity = false;
			tempEntity = SiteProvider.Twilio.PhoneNumberCheckExisting(phoneSid, accountSid);
			return tempEntity;
		}

		/// <summary>
		/// The greeting, whisper and recording flags are plain bools here, unlike in insert, so
		/// every update must supply all three.
		/// </summary>
		public static bool TwilioNumberUpdate(int phoneId, int accountId, int? leadSourceId, int? phoneTypeId, int? greetingId, string twilioNumber, string forwardedNumber, string areaCode, string stateAbbr, string subSourceName, int? locationId, bool greetingsOn, bool whispersOn, bool recordingsOn, int? referrerId, bool? enableText)
		{
			return SiteProvider.Twilio.PhoneNumberUpdate(phoneId, accountId, leadSourceId, phoneTypeId, greetingId, twilioNumber, forwardedNumber, areaCode, stateAbbr, subSourceName, locationId, greetingsOn, whispersOn, recordingsOn, referrerId, enableText);
		}

		/// <summary>
		/// Returns the provider's success flag for removing the number; repId is passed along with
		/// the ids.
		/// </summary>
		public static bool TwilioNumberDelete(int phoneId, int accountId, int repId)
		{
			return SiteProvider.Twilio.PhoneNumberDelete(phoneId, accountId, repId);
		}

		/// <summary>
		/// Links a greeting to a phone number within the account and returns the provider's flag.
		/// </summary>
		public static bool TwilioNumberAddGreeting(int phoneId, int greetingId, int accountId)
		{
			return SiteProvider.Twilio.PhoneNumberAddGreeting(phoneId, greetingId, accountId);
		}

		/// <summary>
		/// Unlinks a greeting from a phone number and returns the provider's flag.
		/// </summary>
		public static bool TwilioNumberRemoveGreeting(int phoneId, int greetingId, int accountId)
		{
			return SiteProvider.Twilio.PhoneNumberRemoveGreeting(phoneId, greetingId, accountId);
		}

		/// <summary>
		/// Paged, sorted search over numbers. Nullable filters go through as null, and totalCount
		/// receives the provider's overall match count for paging.
		/// </summary>
		public static List<TwilioPhoneNumberSummary> QueryForPhoneNumbers(
			int accountId,
			int? leadSourceId, 
			string twilioNumber, 
			string forwardedNumber, 
			string locationName,
			int phoneTypeId,
			string areaCode,
			bool? greetings,
			bool? whispers,
			bool? recordings,
			int sortBy,
			bool isDesc,
			int pageIndex, 
			int pageSize, 
			out int totalCount)
		{
			// An out parameter must be assigned before return; the provider call assigns it again
			// through its own out argument.
			totalCount = 0;
			List<TwilioPhoneNumberSummary> tmpEntityCollection = new List<TwilioPhoneNumberSummary>();
			string cacheKey = string.Format("PhoneNumbers_{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}_{10}_{11}_{12}_{13}", accountId, leadSourceId == null ? "null" : leadSourceId.Value.ToString(), twilioNumber, forwardedNumber, locationName, phoneTypeId, areaCode, sortBy, isDesc, pageIndex, pageSize, greetings == null ? "null" : greetings.Value.ToString(), whispers == null ? "null" : whispers.Value.ToString(), recordings == null ? "null" : recordings.Value.ToString());

			// The result is mapped to summaries, which carry TotalCount and location fields.
			return GetTwilioPhoneNumberSummaryCollectionFromContainerCollection(SiteProvider.Twilio.PhoneNumbersQuery(accountId, leadSourceId, twilioNumber, forwardedNumber, locationName, phoneTypeId, areaCode, greetings, whispers, recordings, sortBy, isDesc, pageIndex, pageSize, out totalCount));
		}

		/// <summary>
		/// Cached lookup keyed only by the phone id, so accountId affects only the provider fetch
		/// on a cache miss or when caching is off.
		/// </summary>
		public static TwilioPhoneNumber RetrieveTwilioNumberByPhoneId(int accountId, int PhoneId)
		{
			TwilioPhoneNumber tempEntity = null;
			string cacheKey = string.Format("TwilioNumberSingle_PhoneId_{0}", PhoneId);
			if (ConfigManager.Settings.Twilio.EnableCaching && Cache[cacheKey] != null) {
				tempEntity = (TwilioPhoneNumber)Cache[cacheKey];
			} else {
				tempEntity = GetTwilioPhoneNumberFromContainer(SiteProvider.Twilio.RetrieveTwilioNumberByPhoneId(accountId, PhoneId));
			}
			return tempEntity;
		}

		#endregion Phones

		#region Greetings

		/// <summary>
		/// Cached lookup of a number's active greeting keyed by both SIDs; on a miss the provider
		/// result is returned without being cached.
		/// </summary>
		public static TwilioGreetingDetails GreetingRetrieveActive(string phoneSID, string accountSID)
		{
			TwilioGreetingDetails tempEntity = null;
			string cacheKey = string.Format("GreetingRetrieveActive_PhoneSID_{0}_AccountSID_{1}", phoneSID, accountSID);
			if (ConfigManager.Settings.Twilio.EnableCaching && Cache[cacheKey] != null) {
				tempEntity = (TwilioGreetingDetails)Cache[cacheKey];
			} else {
				tempEntity = GetTwilioGreetingDetailsFromContainer(SiteProvider.Twilio.GreetingRetrieve(phoneSID, accountSID));
			}
			return tempEntity;
		}

		/// <summary>
		/// Returns every greeting for the account, with one entity per provider row.
		/// </summary>
		public static List<TwilioGreeting> GreetingRetrieveByAccountId(int accountId)
		{
			List<TwilioGreeting> tmpEntityCollection = new List<TwilioGreeting>();
			return GetTwilioGreetingCollectionFromContainerCollection(SiteProvider.Twilio.GreetingsRetrieveAll(accountId));
		}

		/// <summary>
		/// Overload by account id that returns the active greetings as a list, unlike the SID-based
		/// form that returns one details object.
		/// </summary>
		public static List<TwilioGreeting> GreetingRetrieveActive(int accountId)
		{
			List<TwilioGreeting> tmpEntityCollection = new List<TwilioGreeting>();
			return GetTwilioGreetingCollectionFromContainerCollection(SiteProvider.Twilio.GreetingsRetrieveActive(accountId));
		}

		/// <summary>
		/// Single greeting by id and account; null when the provider returns no container.
		/// </summary>
		public static TwilioGreeting GreetingRetrieveById(int greetingId, int accountId)
		{
			return GetTwilioGreetingFromContainer(SiteProvider.Twilio.GreetingRetrieve(greetingId, accountId));
		}

		/// <summary>
		/// The full form passes the caller's schedule type through to GreetingAdd.
		/// </summary>
		public static int TwilioGreetingInsert(int accountId, int repId, string greetingName, int greetingTypeId, int scheduleTypeId, int renderTypeId, int? fileId, string greetingText)
		{
			return SiteProvider.Twilio.GreetingAdd(accountId, repId, greetingName, greetingTypeId, scheduleTypeId, renderTypeId, fileId, greetingText);
		}

		/// <summary>
		/// The shorter form fixes the schedule type argument at 1.
		/// </summary>
		public static int TwilioGreetingInsert(int accountId, int repId, string greetingName, int greetingTypeId, int renderTypeId, int? fileId, string greetingText)
		{
			return SiteProvider.Twilio.GreetingAdd(accountId, repId, greetingName, greetingTypeId, 1, renderTypeId, fileId, greetingText);
		}


		/// <summary>
		/// All fields except the ids are nullable and are forwarded as given.
		/// </summary>
		public static bool TwilioGreetingUpdate(int greetingId, int accountId, string greetingName, int? greetingTypeId, int? renderTypeId, int? scheduleTypeId, int? status, bool? isActive, int? fileId, string greetingText)
		{
			return SiteProvider.Twilio.GreetingUpdate(greetingId, accountId, greetingName, greetingTypeId, renderTypeId, scheduleTypeId, status, isActive, fileId, greetingText);

		}

		/// <summary>
		/// The shorter form passes null for the schedule type, placed between renderTypeId and
		/// status in the provider call.
		/// </summary>
		public static bool TwilioGreetingUpdate(int greetingId, int accountId, string greetingName, int? greetingTypeId, int? renderTypeId, int? status, bool? isActive, int? fileId, string greetingText)
		{
			return SiteProvider.Twilio.GreetingUpdate(greetingId, accountId, greetingName, greetingTypeId, renderTypeId, null, status, isActive, fileId, greetingText);
		}


		/// <summary>
		/// Forwards its first argument as the greeting to delete, along with account and rep ids.
		/// </summary>
		public static bool TwilioGreetingDelete(int phoneId, int accountId, int repId)
		{
			return SiteProvider.Twilio.GreetingDelete(phoneId, accountId, repId);
		}

		/// <summary>
		/// Returns the provider's success flag for setting the greeting across the account.
		/// </summary>
		public static bool TwilioGreetingSetGlobally(int greetingId, int accountId)
		{
			return SiteProvider.Twilio.GreetingSetGlobally(greetingId, accountId);
		}

		/// <summary>
		/// Paged greeting search; totalCount is filled by the provider's out argument.
		/// </summary>
		public static List<TwilioGreeting> QueryForGreetings(
			int accountId,
			string greetingName, 
			string twilioNumber, 
			bool? isActive,
			int? typeId,
			int sortBy, 
			bool isDesc, 
			int pageIndex, 
			int pageSize, 
			out int totalCount)
		{
			// Definite assignment for the out parameter; the provider call overwrites it.
			totalCount = 0;
			List<TwilioGreeting> tmpEntityCollection = new List<TwilioGreeting>();
			return GetTwilioGreetingCollectionFromContainerCollection(SiteProvider.Twilio.GreetingsQuery(accountId, greetingName, twilioNumber, isActive, typeId, sortBy, isDesc, pageIndex, pageSize, out totalCount));
		}

		#endregion Greetings

		#region Text Messages

		/// <summary>
		/// Logs an outgoing message with its SID and status, and returns the provider's integer
		/// result.
		/// </summary>
		public static int TwilioTextMessageSent_AddLog(long leadId, int messageTypeId, string status, string toNumber, string fromNumber, string message, string messageSID)
		{
			return SiteProvider.Twilio.InsertSentTwilioMessageLog(leadId, messageTypeId, status, toNumber, fromNumber, message, messageSID);
		}

		/// <summary>
		/// A single provider call handles both the lead activity and the session lookup for an SMS
		/// tied to an appointment.
		/// </summary>
		public static int Twilio_Sms_LeadActivity_And_SessionLookup_Add(long leadId, int accountId, string toNumber, long apptId, DateTime apptTimeStamp, int activityTypeId, string message)
		{
			return SiteProvider.Twilio.Twilio_Sms_LeadActivity_And_SessionLookup_Add(leadId, accountId, toNumber, apptId, apptTimeStamp, activityTypeId, message);
		}

		/// <summary>
		/// Forwards the lead, activity, appointment and new message text, and returns the
		/// provider's flag.
		/// </summary>
		public static bool AppointmentConfirmation_Update(long leadId, long activityId, long appointmentId, int activityTypeId, string newMessage)
		{
			return SiteProvider.Twilio.AppointmentConfirmation_Update(leadId, activityId, appointmentId, activityTypeId, newMessage);
		}

		/// <summary>
		/// Returns the provider's flag for whether this lead and appointment confirmation is
		/// managed.
		/// </summary>
		public static bool AppointmentConfirmation_IsManaged(long leadId, long appointmentId)
		{
			return SiteProvider.Twilio.AppointmentConfirmation_IsManaged(leadId, appointmentId);
		}

		#endregion Text Messages

		#region TLS Testing

		/// <summary>
		/// Stores the given container as is, with no mapping step.
		/// </summary>
		public static void InsertTLSTest(TLSTestContainer container)
		{
			SiteProvider.Twilio.InsertTLSTest(container);
		}

		/// <summary>
		/// Returns provider containers directly, the only query here that skips the entity mapping.
		/// </summary>
		public static List<TLSTestContainer> RetrieveTLSTests(int pageIndex, int pageSize)
		{
			return SiteProvider.Twilio.RetrieveTLSTests(pageIndex, pageSize);
		}

		/// <summary>
		/// Takes no filter, so the provider decides which TLS test rows are removed.
		/// </summary>
		public static void PurgeTLSTests()
		{
			SiteProvider.Twilio.PurgeTLSTests();
		}

		#endregion TLS Testing

		#region Container Wrapper, v2
		//Base Methods ---------------------------------------------------------------------------------

		#region Extended MappedCollectionsAndEntities

		public static List<TwilioPhoneCall> GetTwilioPhoneCallCollectionFromContainerCollection(List<TwilioPhoneCallContainer> recordSet)
		{
			// The list mappers share one rule: recordSet must not be null, since foreach over null
			// throws NullReferenceException; an empty list gives an empty result.
			List<TwilioPhoneCall> tempList = new List<TwilioPhoneCall>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioPhoneCallFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// Each single mapper returns null for a null container and otherwise copies fields one to
		/// one into a new entity.
		/// </summary>
		public static TwilioPhoneCall GetTwilioPhoneCallFromContainer(TwilioPhoneCallContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioPhoneCall entity = new TwilioPhoneCall()
			{
				Id = container.Id,
				LeadId = container.LeadId,
				RepId = container.RepId,
				ToNumber = container.ToNumber,
				FromNumber = container.FromNumber,
				PhoneSID = container.PhoneSID,
				CallSID = container.CallSID,
				RecordingSID = container.RecordingSID,
				CallDuration = container.CallDuration,
				CallSecondsCharged = container.CallSecondsCharged,
				CallComments = container.CallComments,
				LeadFirstName = container.LeadFirstName,
				LeadLastName = container.LeadLastName,
				RepFirstName = container.RepFirstName,
				RepLastName = container.RepLastName,
				LeadSourceId = container.LeadSourceId,
				LeadSourceName = container.LeadSourceName,
				CallType = container.CallType,
				ContactStatus = container.ContactStatus,
				ContactStatusText = container.ContactStatusText,
				RecordingUrl = container.RecordingUrl,
				TimeStamp = container.TimeStamp

			};

			return entity;
		}

		/// <summary>
		/// Maps account metric rows; the single-object retrievals above use only the non-list
		/// mapper.
		/// </summary>
		public static List<TwilioAccountMetrics> GetTwilioAccountMetricsCollectionFromContainerCollection(List<TwilioAccountMetricsContainer> recordSet)
		{
			List<TwilioAccountMetrics> tempList = new List<TwilioAccountMetrics>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioAccountMetricsFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// Copies the usage, cost and range fields unchanged, with no rounding or recalculation.
		/// </summary>
		public static TwilioAccountMetrics GetTwilioAccountMetricsFromContainer(TwilioAccountMetricsContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioAccountMetrics entity = new TwilioAccountMetrics()
			{
				CallCount = container.CallCount,
				AccountId = container.AccountId,
				AverageCallMinutes = container.AverageCallMinutes,
				AverageCallPerLead = container.AverageCallPerLead,
				AverageCostPerMinute = container.AverageCostPerMinute,
				CallMinutes_MonthlyFreeMinutes = container.CallMinutes_MonthlyFreeMinutes,
				CallMinutes_RemainingCount = container.CallMinutes_RemainingCount,
				CallMinutes_UsedCount = container.CallMinutes_UsedCount,
				EndDate = container.EndDate,
				PhoneNumber_ActiveCount = container.PhoneNumber_ActiveCount,
				PhoneNumber_RemainingCount = container.PhoneNumber_RemainingCount,
				CostPerMinute = container.CostPerMinute,
				UniqueCalls = container.UniqueCalls,
				StartDate = container.StartDate
			};
			return entity;
		}

		/// <summary>
		/// One lead-source metrics entity per container, in provider order.
		/// </summary>
		public static List<TwilioLeadSourceMetrics> GetTwilioLeadSourceMetricsCollectionFromContainerCollection(List<TwilioLeadSourceMetricsContainer> recordSet)
		{
			List<TwilioLeadSourceMetrics> tempList = new List<TwilioLeadSourceMetrics>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioLeadSourceMetricsFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// Copies counts and the date range as the provider computed them.
		/// </summary>
		public static TwilioLeadSourceMetrics GetTwilioLeadSourceMetricsFromContainer(TwilioLeadSourceMetricsContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioLeadSourceMetrics entity = new TwilioLeadSourceMetrics()
			{
				LeadSourceId = container.LeadSourceId,
				LeadSourceName = container.LeadSourceName,
				LeadSource_PhoneNumbers = container.LeadSource_PhoneNumbers,
				SecondCount = container.SecondCount,
				CallCount = container.CallCount,
				EndDate = container.EndDate,
				StartDate = container.StartDate
			};
			return entity;
		}

		/// <summary>
		/// Same loop for the unique-call metric rows.
		/// </summary>
		public static List<TwilioLeadSourceUniqueMetrics> GetTwilioLeadSourceUniqueMetricsCollectionFromContainerCollection(List<TwilioLeadSourceUniqueMetricsContainer> recordSet)
		{
			List<TwilioLeadSourceUniqueMetrics> tempList = new List<TwilioLeadSourceUniqueMetrics>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioLeadSourceUniqueMetricsFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// Like the lead-source mapper, plus UniqueCallCount.
		/// </summary>
		public static TwilioLeadSourceUniqueMetrics GetTwilioLeadSourceUniqueMetricsFromContainer(TwilioLeadSourceUniqueMetricsContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioLeadSourceUniqueMetrics entity = new TwilioLeadSourceUniqueMetrics()
			{
				LeadSourceId = container.LeadSourceId,
				LeadSourceName = container.LeadSourceName,
				LeadSource_PhoneNumbers = container.LeadSource_PhoneNumbers,
				SecondCount = container.SecondCount,
				CallCount = container.CallCount,
				UniqueCallCount = container.UniqueCallCount,
				EndDate = container.EndDate,
				StartDate = container.StartDate
			};
			return entity;
		}

		/// <summary>
		/// Maps call detail rows in provider order.
		/// </summary>
		public static List<TwilioCallDetails> GetTwilioCallDetailsCollectionFromContainerCollection(List<TwilioCallDetailsContainer> recordSet)
		{
			List<TwilioCallDetails> tempList = new List<TwilioCallDetails>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioCallDetailsFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// LeadStatus is copied into the entity as part of the one-to-one field copy.
		/// </summary>
		public static TwilioCallDetails GetTwilioCallDetailsFromContainer(TwilioCallDetailsContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioCallDetails entity = new TwilioCallDetails()
			{
				Id = container.Id,
				LeadId = container.LeadId,
				CallSID = container.CallSID,
				RecordingSID = container.RecordingSID,
				CallDuration = container.CallDuration,
				CallSecondsCharged = container.CallSecondsCharged,
				LeadFirstName = container.LeadFirstName,
				LeadLastName = container.LeadLastName,
				LeadSourceId = container.LeadSourceId,
				LeadSourceName = container.LeadSourceName,
				LeadStatus = container.LeadStatus,
				TimeStamp = container.TimeStamp

			};

			return entity;
		}

		/// <summary>
		/// Maps full number containers one by one.
		/// </summary>
		public static List<TwilioPhoneNumber> GetTwilioPhoneNumberCollectionFromContainerCollection(List<TwilioPhoneNumberContainer> recordSet)
		{
			List<TwilioPhoneNumber> tempList = new List<TwilioPhoneNumber>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioPhoneNumberFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// Copies the scalar fields, then derives the two enum properties from numeric ids in the
		/// switches below.
		/// </summary>
		public static TwilioPhoneNumber GetTwilioPhoneNumberFromContainer(TwilioPhoneNumberContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioPhoneNumber entity = new TwilioPhoneNumber()
			{
				Id = container.Id,
				AccountId = container.AccountId,
				AccountSID = container.AccountSID,
				AreaCode = container.AreaCode,
				CustomGreetingMP3 = container.CustomGreetingMP3,
				CustomGreetingText = container.CustomGreetingText,
				GreetingId = container.GreetingId,
				GreetingRenderTypeId = container.GreetingRenderTypeId,
				ForwardedNumber = container.ForwardedNumber,
				IsGreetingOn = container.IsGreetingOn,
				IsWhisperOn = container.IsWhisperOn,
				IsRecordingOn = container.IsRecordingOn,
				LeadSourceId = container.LeadSourceId,
				LeadSourceName = container.LeadSourceName,
				SubSourceName = container.SubSourceName,
				PhoneSID = container.PhoneSID,
				StateId = container.StateId,
				StateName = container.StateName,
				TwilioNumber = container.TwilioNumber,
				referrerId = container.referrerId,
				IsEnableText = container.isEnableText,
				LocationName = container.LocationName,
				Status = container.Status
			};
			// NumberTypeId 2 gives TollFree, and 1 or any other value falls to Local, so an
			// unknown id such as 7 still maps to Local.
			switch (container.NumberTypeId)
			{
				case 1:
				default:
					entity.NumberType = TwilioNumberType.Local;
					break;
				case 2:
					entity.NumberType = TwilioNumberType.TollFree;
					break;
			}
			// GreetingTypeId 2 gives MP3 and 3 gives Text; 1 and every other value give Default.
			switch (container.GreetingTypeId)
			{
				case 1:
				default:
					entity.GreetingType = TwilioNumberGreetingType.Default;
					break;
				case 2:
					entity.GreetingType = TwilioNumberGreetingType.MP3;
					break;
				case 3:
					entity.GreetingType = TwilioNumberGreetingType.Text;
					break;
			}
			return entity;
		}

		/// <summary>
		/// Maps summary containers one by one.
		/// </summary>
		public static List<TwilioPhoneNumberSummary> GetTwilioPhoneNumberSummaryCollectionFromContainerCollection(List<TwilioPhoneNumberSummaryContainer> recordSet)
		{
			List<TwilioPhoneNumberSummary> tempList = new List<TwilioPhoneNumberSummary>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioPhoneNumberSummaryFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// Unlike the full number mapper, this copies TotalCount, referrerName and LocationId and
		/// does not set Status.
		/// </summary>
		public static TwilioPhoneNumberSummary GetTwilioPhoneNumberSummaryFromContainer(TwilioPhoneNumberSummaryContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioPhoneNumberSummary entity = new TwilioPhoneNumberSummary()
			{
				Id = container.Id,
				AccountId = container.AccountId,
				AccountSID = container.AccountSID,
				AreaCode = container.AreaCode,
				GreetingId = container.GreetingId,
				CustomGreetingMP3 = container.CustomGreetingMP3,
				CustomGreetingText = container.CustomGreetingText,
				ForwardedNumber = container.ForwardedNumber,
				IsGreetingOn = container.IsGreetingOn,
				IsWhisperOn = container.IsWhisperOn,
				IsRecordingOn = container.IsRecordingOn,
				LeadSourceId = container.LeadSourceId,
				LeadSourceName = container.LeadSourceName,
				SubSourceName = container.SubSourceName,
				PhoneSID = container.PhoneSID,
				StateId = container.StateId,
				StateName = container.StateName,
				TwilioNumber = container.TwilioNumber,
				TotalCount = container.TotalCount,
				referrerId = container.referrerId,
				referrerName = container.referrerName,
				IsEnableText = container.isEnableText,
				LocationId = container.LocationId,
				LocationName = container.LocationName

			};
			// Same rule as the full mapper: 2 is TollFree, anything else is Local.
			switch (container.NumberTypeId)
			{
				case 1:
				default:
					entity.NumberType = TwilioNumberType.Local;
					break;
				case 2:
					entity.NumberType = TwilioNumberType.TollFree;
					break;
			}
			// Same greeting type rule: 2 is MP3, 3 is Text, and all else is Default.
			switch (container.GreetingTypeId)
			{
				case 1:
				default:
					entity.GreetingType = TwilioNumberGreetingType.Default;
					break;
				case 2:
					entity.GreetingType = TwilioNumberGreetingType.MP3;
					break;
				case 3:
					entity.GreetingType = TwilioNumberGreetingType.Text;
					break;
			}
			return entity;
		}

		/// <summary>
		/// Builds a full number entity from a summary container; TotalCount, LocationId,
		/// LocationName and IsEnableText are not carried over.
		/// </summary>
		public static TwilioPhoneNumber GetTwilioPhoneNumberFromTwilioPhoneNumberSummaryContainer(TwilioPhoneNumberSummaryContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioPhoneNumber entity = new TwilioPhoneNumber()
			{
				Id = container.Id,
				AccountId = container.AccountId,
				AccountSID = container.AccountSID,
				AreaCode = container.AreaCode,
				GreetingId = container.GreetingId,
				CustomGreetingMP3 = container.CustomGreetingMP3,
				CustomGreetingText = container.CustomGreetingText,
				ForwardedNumber = container.ForwardedNumber,
				IsGreetingOn = container.IsGreetingOn,
				IsWhisperOn = container.IsWhisperOn,
				IsRecordingOn = container.IsRecordingOn,
				LeadSourceId = container.LeadSourceId,
				LeadSourceName = container.LeadSourceName,
				SubSourceName = container.SubSourceName,
				PhoneSID = container.PhoneSID,
				StateId = container.StateId,
				StateName = container.StateName,
				TwilioNumber = container.TwilioNumber,
				referrerId = container.referrerId,
				referrerName = container.referrerName
			};
			// Number type follows the same rule as the other mappers.
			switch (container.NumberTypeId)
			{
				case 1:
				default:
					entity.NumberType = TwilioNumberType.Local;
					break;
				case 2:
					entity.NumberType = TwilioNumberType.TollFree;
					break;
			}
			// Greeting type follows the same rule as the other mappers.
			switch (container.GreetingTypeId)
			{
				case 1:
				default:
					entity.GreetingType = TwilioNumberGreetingType.Default;
					break;
				case 2:
					entity.GreetingType = TwilioNumberGreetingType.MP3;
					break;
				case 3:
					entity.GreetingType = TwilioNumberGreetingType.Text;
					break;
			}
			return entity;
		}

		/// <summary>
		/// Maps greeting rows one by one.
		/// </summary>
		public static List<TwilioGreeting> GetTwilioGreetingCollectionFromContainerCollection(List<TwilioGreetingContainer> recordSet)
		{
			List<TwilioGreeting> tempList = new List<TwilioGreeting>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioGreetingFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// GreetingType and RenderType are copied as they come, with no enum switch as in the
		/// number mappers.
		/// </summary>
		public static TwilioGreeting GetTwilioGreetingFromContainer(TwilioGreetingContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioGreeting entity = new TwilioGreeting()
			{
				Id = container.Id,
				AccountId = container.AccountId,
				DisplayName = container.DisplayName,
				FileId = container.FileId,
				FileName = container.FileName,
				GreetingType = container.GreetingType,
				IsActive = container.IsActive,
				RelativePath = container.RelativePath,
				RenderType = container.RenderType,
				Status = container.Status,
				NumberAssociated = container.NumberAssociated,
				NumbersAssociated = container.NumbersAssociated,
				ScheduleType = container.ScheduleType,
				Text = container.Text,
				TotalCount = container.TotalCount

			};

			return entity;
		}

		/// <summary>
		/// Maps greeting details rows one by one.
		/// </summary>
		public static List<TwilioGreetingDetails> GetTwilioGreetingDetailsCollectionFromContainerCollection(List<TwilioGreetingDetailsContainer> recordSet)
		{
			List<TwilioGreetingDetails> tempList = new List<TwilioGreetingDetails>();
			foreach(var container in recordSet) {
				tempList.Add(GetTwilioGreetingDetailsFromContainer(container));
			}
			return tempList;
		}
		/// <summary>
		/// Copies the file and text fields used to play or speak a greeting.
		/// </summary>
		public static TwilioGreetingDetails GetTwilioGreetingDetailsFromContainer(TwilioGreetingDetailsContainer container)
		{
			if (container == null)
			{
				return null;
			}
			TwilioGreetingDetails entity = new TwilioGreetingDetails()
			{
				Id = container.Id,
				AccountId = container.AccountId,
				DisplayName = container.DisplayName,
				FileId = container.FileId,
				FileName = container.FileName,
				RelativeFilePath = container.RelativeFilePath,
				Text = container.Text
			};

			return entity;
		}
		#endregion
		//----------------------------------------------------------------------------------------------

		#endregion Container Wrapper, v2

		#region Object Conversions

		public static string ConvertToFriendlyPhoneNumber(string phone)
		{
			//Make sure number is at least 10 in length
			if (string.IsNullOrEmpty(phone) || phone.Length < 10)
			{
				// Inputs that are null, empty or shorter than 10 characters return an empty string
				// instead of throwing.
				return string.Empty;
			}

			//Remove plus if it is there
			phone = phone.Replace("+", "").Trim();

			// Formats the first 10 characters as (AAA) BBB-CCCC, so "5551234567" becomes "(555)
			// 123-4567"; characters past the tenth are dropped.
			return string.Format("({0}) {1}-{2}", phone.Substring(0, 3), phone.Substring(3, 3), phone.Substring(6, 4));
		}

		public static string ConvertToNumericPhoneNumber(string phone, bool includeOne)
		{
			//Make sure number is at least 10 in length
			if (string.IsNullOrEmpty(phone) || phone.Length < 10)
			{
				// The length check runs on the raw input before punctuation is stripped.
				return string.Empty;
			}

			//Remove plus if it is there
			phone = phone.Replace("+", "").Trim();

			//Strip out non-digits
			phone = Regex.Replace(phone, "[^0-9]", "");

			//Strip off 1 if we don't want it
			if (!includeOne && phone.StartsWith("1"))
			{
				// For example, "+1 (555) 123-4567" becomes "15551234567" after stripping
				// non-digits, and with includeOne false the leading 1 is removed to give
				// "5551234567".
				phone = phone.Substring(1);
			}
			return phone;
		}

		#endregion Object Conversions
	}
}
