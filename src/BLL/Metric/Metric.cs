/*
 * Builds the report metrics for an account and time range by pulling rows from SiteProvider.Metric
 * and the lead source and member lists, then turning each data container into a business-layer
 * metric object. The conversion reports by lead source and by user arrive as one row per (id,
 * metric type). BuildMetrics and BuildUserMetrics pivot those rows into one object per lead source
 * or member, then sort them by TotalCount from highest to lowest. Many methods store their result
 * through the inherited CacheData under a key made from the account and range. Only some of them
 * read the cache first, and only when ConfigManager.Settings.Metric.EnableCaching is on and an
 * entry exists under that key. A Metric instance is also a flat record, built positionally from a
 * MetricContainer.
 */
using System;
using System.Collections.Generic;

using PELVELIN.DAL;

namespace PELVELIN.BLL.Metric
{
    /// <summary>
    /// Cache and CacheData are not declared here, so they come from MetricBase. Every cached read
    /// in this class casts the stored object back to the list or Metric type that the same key was
    /// written with, so a key must never be reused for a different type.
    /// </summary>
    public class Metric : MetricBase
    {
        /// <summary>
        /// Leaves every property at its default, for callers that fill the object through property
        /// setters.
        /// </summary>
        public Metric()
        {
            
        }

        /// <summary>
        /// Copies each argument into the property of the same name. GetMetricFromContainer calls
        /// this constructor positionally, so reordering or inserting parameters here must be
        /// matched there. Several neighbouring parameters share a type (int, string, DateTime), so
        /// a wrong order would still compile.
        /// </summary>
        public Metric(int id, int metricTypeId, string metricTypeName, string metricTypeDesc, int accountId, string accountName, long leadId, string leadFirstName, string leadLastName, int leadSourceId, string leadSourceName, long entityId, string entityName, int value_Integer, double value_Double, bool value_Boolean, string value_String, DateTime timeStamp_StartDate, DateTime timeStamp_EndDate, int timeStamp_Year, int timeStamp_intMonth, string timeStamp_MonthName, int timeStamp_intWeek, string timeStamp_WeekName, int timeStamp_intMonthDay,int timeStamp_intQuarter)
        {
            Id = id;
            AccountId = accountId;
            AccountName = accountName;
            LeadId = leadId;
            LeadFirstName = leadFirstName;
            LeadLastName = leadLastName;
            EntityId = entityId;
            EntityName = entityName;
            Value_Integer = value_Integer;
            Value_Double = value_Double;
            Value_Boolean = value_Boolean;
            Value_String = value_String;
            MetricTypeId = metricTypeId;
            MetricTypeName = metricTypeName;
            MetricTypeDesc = metricTypeDesc;
            TimeStamp_StartDate = timeStamp_StartDate;
            TimeStamp_EndDate = timeStamp_EndDate;
            TimeStamp_Year = timeStamp_Year;
            TimeStamp_intMonth = timeStamp_intMonth;
            TimeStamp_MonthName = timeStamp_MonthName;
            TimeStamp_intWeek = timeStamp_intWeek;
            TimeStamp_WeekName = timeStamp_WeekName;
            TimeStamp_intMonthDay = timeStamp_intMonthDay;
            LeadSourceId = leadSourceId;
            LeadSourceName = leadSourceName;
            TimeStamp_intQuarter = timeStamp_intQuarter;
        }

        /// <summary>
        /// Always queries the provider and then hands the result to CacheData. It does not check
        /// the cache first, so each call reaches the data layer.
        /// </summary>
        [Obsolete]
        public static List<LeadSourceConversionMetric> RetrieveConversionsByLeadPosted(int accountId, DateTime start, DateTime end)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();

            // Formatting the DateTime arguments puts their full date and time text into the key.
            // Two ranges on the same days but with different times therefore get different keys.
            string cacheKey = string.Format("LdSrcCnversnRprt_LdPst_{0}_{1}_{2}", accountId, start, end);
            buffer = GetLeadSourceConversionMetricCollectionFromContainerCollection(SiteProvider.Metric.LeadSourceConversionsByLeadPosted(accountId, start, end));
            CacheData(cacheKey, buffer);
            return buffer;
        }

        /// <summary>
        /// Same flow as RetrieveConversionsByLeadPosted, but the rows are grouped by the date a
        /// lead was scheduled and the result goes under its own key prefix.
        /// </summary>
        [Obsolete]
        public static List<LeadSourceConversionMetric> RetrieveConversionsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();

            string cacheKey = string.Format("LdSrcCnversnRprt_DateSched{0}_{1}_{2}", accountId, start, end);
            buffer = GetLeadSourceConversionMetricCollectionFromContainerCollection(SiteProvider.Metric.LeadSourceConversionsByDateScheduled(accountId, start, end));
            CacheData(cacheKey, buffer);
            return buffer;
        }

        /// <summary>
        /// Same flow again with the provider's scheduled-date query. Its key prefix differs from
        /// the date-scheduled variant, so the two results never share a cache entry.
        /// </summary>
        [Obsolete]
        public static List<LeadSourceConversionMetric> RetrieveConversionsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();

            string cacheKey = string.Format("LdSrcCnversnRprt_SchdDate{0}_{1}_{2}", accountId, start, end);
            buffer = GetLeadSourceConversionMetricCollectionFromContainerCollection(SiteProvider.Metric.LeadSourceConversionsByScheduledDate(accountId, start, end));
            CacheData(cacheKey, buffer);
            return buffer;
        }

        /// <summary>
        /// Unlike the older variants, the provider returns raw per-type rows rather than finished
        /// metrics. The account's lead sources, which may come from the cache, give the list of
        /// rows to build. BuildMetrics then pivots and sorts them, so lead sources with no activity
        /// still appear with zero counts. ByLastAttribution is only passed to the provider.
        /// </summary>
        public static List<LeadSourceConversionMetric> RetrieveConversionMetricsByLeadPosted(int accountId, DateTime start, DateTime end, bool ByLastAttribution = false)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();
            string cacheKey = string.Format("LSCnversnRprt_LdPst_{0}_{1}_{2}", accountId, start, end);
            List<LeadSourceMetricContainer> metrics = SiteProvider.Metric.LeadSourceConversionMetricsByLeadPosted(accountId, start, end,ByLastAttribution);
            // Fetched after the metric rows. When caching is enabled this list is shared with the
            // other lead-source report methods through a key that depends only on the account.
            List<LeadSourceContainer> leadsources = GetLeadSources(accountId);
            buffer = BuildMetrics(metrics, leadsources, accountId, start, end);
            CacheData(cacheKey, buffer);
            return buffer;
        }

        /// <summary>
        /// Works like the lead-source version, but pivots per member. onlyConsult is both sent to
        /// the provider and made part of the key, so the filtered and unfiltered results are stored
        /// apart.
        /// </summary>
        public static List<UserConversionMetric> RetrieveConversionMetricsByUser(int accountId, DateTime start, DateTime end, bool onlyConsult)
        {
            List<UserConversionMetric> buffer = new List<UserConversionMetric>();
            string cacheKey = string.Format("CnversnRprt_User_{0}_{1}_{2}_{3}", accountId, start, end, onlyConsult);
            List<UserMetricContainer> metrics = SiteProvider.Metric.RetrieveConversionMetricsByUser(accountId, start, end, onlyConsult);
            List<MemberContainer> memberNames = GetMemberNames(accountId);
            buffer = BuildUserMetrics(metrics, memberNames, accountId, start, end);
            CacheData(cacheKey, buffer);
            return buffer;
        }

        /// <summary>
        /// A direct pass-through with no caching. The optional ReportType, LeadSourceID and
        /// referrerID values go to the provider unchanged, and each returned row is mapped to a
        /// detail object.
        /// </summary>
        public static List<conversionreportDetailsMetric> RetrieveConversionMetricsByLeadPostedDetails(int accountId, DateTime start, DateTime end, int ReportType = 1, int LeadSourceID = 0, int referrerID = 0)
        {
            return RetrieveConversionDetailsMetricsCollectionFromContainerCollection(SiteProvider.Metric.RetrieveConversionMetricsByLeadPostedDetails(accountId, start, end, ReportType, LeadSourceID, referrerID));
        }

        /// <summary>
        /// Date-scheduled counterpart of RetrieveConversionMetricsByLeadPosted. It fetches the rows
        /// and lead sources, pivots through BuildMetrics, sorts by TotalCount, then caches the
        /// result.
        /// </summary>
        public static List<LeadSourceConversionMetric> RetrieveConversionMetricsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();
            string cacheKey = string.Format("LSCnversnRprt_DateSched{0}_{1}_{2}", accountId, start, end);
            List<LeadSourceMetricContainer> metrics = SiteProvider.Metric.LeadSourceConversionMetricsByDateScheduled(accountId, start, end);
            List<LeadSourceContainer> leadsources = GetLeadSources(accountId);
            buffer = BuildMetrics(metrics, leadsources, accountId, start, end);
            CacheData(cacheKey, buffer);
            return buffer;
        }

        /// <summary>
        /// Scheduled-date counterpart. The key prefix is distinct from the date-scheduled one, so
        /// each query keeps its own entry.
        /// </summary>
        public static List<LeadSourceConversionMetric> RetrieveConversionMetricsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();
            string cacheKey = string.Format("LSCnversnRprt_SchdDate{0}_{1}_{2}", accountId, start, end);
            List<LeadSourceMetricContainer> metrics = SiteProvider.Metric.LeadSourceConversionMetricsByScheduledDate(accountId, start, end);
            List<LeadSourceContainer> leadsources = GetLeadSources(accountId);
            buffer = BuildMetrics(metrics, leadsources, accountId, start, end);
            CacheData(cacheKey, buffer);
            return buffer;
        }

        /// <summary>
        /// Cache-aside lookup: a cached list is returned as is when caching is enabled and the
        /// entry exists. Otherwise the provider rows are mapped one to one and the result is stored
        /// for the next call.
        /// </summary>
        public static List<LeadSourceConversionMetric> RetrieveReferrerConversionsByLeadPosted(int accountId, DateTime start, DateTime end)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();

            string cacheKey = string.Format("RefCnversnRprt_LdPst_{0}_{1}_{2}", accountId, start, end);
            // The configuration flag is checked first, so when caching is off the cache is never
            // read, even if an entry exists.
            if (ConfigManager.Settings.Metric.EnableCaching && (Cache[cacheKey] != null))
            {
                buffer = (List<LeadSourceConversionMetric>)Cache[cacheKey];
            }
            else
            {
                buffer = GetLeadSourceConversionMetricCollectionFromContainerCollection(SiteProvider.Metric.ReferrerConversionsByLeadPosted(accountId, start, end));
                CacheData(cacheKey, buffer);
            }
            return buffer;
        }

        /// <summary>
        /// Same cache-aside pattern as the lead-posted referrer report, using the provider's
        /// date-scheduled referrer query.
        /// </summary>
        public static List<LeadSourceConversionMetric> RetrieveReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();

            string cacheKey = string.Format("RefCnversnRprt_DateSched{0}_{1}_{2}", accountId, start, end);
            if (ConfigManager.Settings.Metric.EnableCaching && (Cache[cacheKey] != null))
            {
                buffer = (List<LeadSourceConversionMetric>)Cache[cacheKey];
            }
            else
            {
                buffer = GetLeadSourceConversionMetricCollectionFromContainerCollection(SiteProvider.Metric.ReferrerConversionsByDateScheduled(accountId, start, end));
                CacheData(cacheKey, buffer);
            }
            return buffer;
        }

/// <summary>
/// The key includes every argument, including the optional ones. For example, calls for lead source
/// 3 with ByLastAttribution true and false get separate entries. The "Lrc" prefix also keeps this
/// overload apart from the three-argument one.
/// </summary>
public static List<LeadSourceConversionMetric> RetrieveReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end, int LeadSourceID, bool ByLastAttribution = false, int ReportType = 1)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();
            string cacheKey = string.Format("LrcRefCnversnRprt_DateSched{0}_{1}_{2}_{3}_{4}_{5}", accountId, start, end, LeadSourceID, ByLastAttribution, ReportType);
            if (ConfigManager.Settings.Metric.EnableCaching && (Cache[cacheKey] != null))
            {
                buffer = (List<LeadSourceConversionMetric>)Cache[cacheKey];
            }
            else
            {
                buffer = GetLeadSourceConversionMetricCollectionFromContainerCollection(SiteProvider.Metric.ReferrerConversionsByDateScheduled(accountId, start, end, LeadSourceID, ByLastAttribution, ReportType));
                CacheData(cacheKey, buffer);
            }
            return buffer;
        }

        /// <summary>
        /// Same cache-aside pattern, with the scheduled-date referrer query and its own key prefix.
        /// </summary>
        public static List<LeadSourceConversionMetric> RetrieveReferrerConversionsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();

            string cacheKey = string.Format("RefCnversnRprt_SchdDate{0}_{1}_{2}", accountId, start, end);
            if (ConfigManager.Settings.Metric.EnableCaching && (Cache[cacheKey] != null))
            {
                buffer = (List<LeadSourceConversionMetric>)Cache[cacheKey];
            }
            else
            {
                buffer = GetLeadSourceConversionMetricCollectionFromContainerCollection(SiteProvider.Metric.ReferrerConversionsByScheduledDate(accountId, start, end));
                CacheData(cacheKey, buffer);
            }
            return buffer;
        }

        /// <summary>
        /// Makes one result per lead source, in lead-source order, then sorts them. For each source
        /// it scans the whole metrics list, so the work grows with sources × rows. Rows whose
        /// LeadSourceId matches no source are dropped. If two rows for the same source share a
        /// type, the later row's value wins.
        /// </summary>
        public static List<LeadSourceConversionMetric> BuildMetrics(List<LeadSourceMetricContainer> metrics, List<LeadSourceContainer> leadsources, int accountId, DateTime startTime, DateTime endTime)
        {
            List<LeadSourceConversionMetric> buffer = new List<LeadSourceConversionMetric>();
            foreach (LeadSourceContainer mls in leadsources)
            {
                // Lead sources flagged IsEMR are left out of the report completely, even if metric
                // rows exist for them.
                if (mls.IsEMR == false)
                {
                    LeadSourceConversionMetric metric = new LeadSourceConversionMetric();
                    metric.LeadSourceName = mls.Name;
                    metric.LeadSourceId = mls.LeadSourceId;
                    metric.Start = startTime;
                    metric.End = endTime;
                    metric.Account = accountId;
                    // Example: for source 4, rows (4, TotalCount type, 10) and (4, ScheduledCount
                    // type, 3) give TotalCount 10 and ScheduledCount 3. Every other count stays at
                    // its default.
                    foreach (LeadSourceMetricContainer lsm in metrics)
                    {
                        if (lsm.LeadSourceId == metric.LeadSourceId)
                        {
                            switch (lsm.Type)
                            {
                                // Rows of the All type carry nothing to store, and unknown types
                                // fall to default. Both are ignored.
                                case (int)EnumLeadSourceConversionMetrics.All:
                                    break;
                                case (int)EnumLeadSourceConversionMetrics.TotalCount:
                                    metric.TotalCount = lsm.TotalCount;
                                    break;
                                case (int)EnumLeadSourceConversionMetrics.DisqualifiedCount:
                                    metric.DisqualifiedCount = lsm.TotalCount;
                                    break;
                                case (int)EnumLeadSourceConversionMetrics.ScheduledCount:
                                    metric.ScheduledCount = lsm.TotalCount;
                                    break;
                                case (int)EnumLeadSourceConversionMetrics.ConsultedCount:
                                    metric.ConsultedCount = lsm.TotalCount;
                                    break;
                                case (int)EnumLeadSourceConversionMetrics.ProceduredCount:
                                    metric.ProceduredCount = lsm.TotalCount;
                                    break;
                                // The provider sends the revenue figure in the same TotalCount
                                // column as the counts, so only the row type tells them apart.
                                case (int)EnumLeadSourceConversionMetrics.RevenueTotal:
                                    metric.Revenue = lsm.TotalCount;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Added even when no rows matched, so every non-EMR lead source appears with
                    // default counts.
                    buffer.Add(metric);
                }
            }
            // The order comes only from SortMetrics. The source order is kept only among equal
            // totals.
            buffer = SortMetrics(buffer);
            return buffer;
        }

        /// <summary>
        /// Bubble sort by TotalCount, highest first, on an array copy. The caller's list is not
        /// reordered, and a new list is returned.
        /// </summary>
        public static List<LeadSourceConversionMetric> SortMetrics(List<LeadSourceConversionMetric> metrics)
        {
            LeadSourceConversionMetric[] tempArray = metrics.ToArray();
            int counter = tempArray.Length;
            bool flag = true;
            // Runs at most Length−1 passes and stops early after a pass with no swaps. An empty or
            // one-item list skips the loop completely. Example: totals [3,7,5] become [7,3,5],
            // then [7,5,3] in pass one; pass two makes no swap and stops.
            for (int t = 1; (t <= counter - 1 && flag); t++)
            {
                flag = false;
                for (int i = 0; i < counter - 1; i++)
                {
                    // The strict greater-than never swaps equal totals, so items with the same
                    // TotalCount keep their relative order from the input.
                    if (tempArray[i + 1].TotalCount > tempArray[i].TotalCount)
                    {
                        LeadSourceConversionMetric temp = tempArray[i];
                        tempArray[i] = tempArray[i + 1];
                        tempArray[i + 1] = temp;
                        flag = true;
                    }
                }
            }
            // Copies the sorted array back into a fresh List so callers get the same collection
            // type as the input.
            List<LeadSourceConversionMetric> returnMetrics = new List<LeadSourceConversionMetric>();
            foreach (LeadSourceConversionMetric metric in tempArray)
            {
                returnMetrics.Add(metric);
            }
            return returnMetrics;
        }

        /// <summary>
        /// Builds one result per member, with no filter such as the IsEMR check used for lead
        /// sources. Rows are matched by UserId, and type values are read with the lead-source
        /// conversion enum. Members without rows keep default counts.
        /// </summary>
        public static List<UserConversionMetric> BuildUserMetrics(List<UserMetricContainer> metrics, List<MemberContainer> members, int accountId, DateTime startTime, DateTime endTime)
        {
            List<UserConversionMetric> buffer = new List<UserConversionMetric>();
            foreach (MemberContainer member in members)
            {
                UserConversionMetric metric = new UserConversionMetric();
                // string.Format writes a null name part as empty text. A member with only a first
                // name therefore ends up with a trailing space.
                metric.UserName = string.Format("{0} {1}", member.FirstName, member.LastName);
                metric.UserId = member.MemberId;
                metric.Start = startTime;
                metric.End = endTime;
                metric.Account = accountId;
                foreach (UserMetricContainer uc in metrics)
                {
                    if (uc.UserId == metric.UserId)
                    {
                        switch (uc.Type)
                        {
                            case (int)EnumLeadSourceConversionMetrics.All:
                                break;
                            case (int)EnumLeadSourceConversionMetrics.TotalCount:
                                metric.TotalCount = uc.TotalCount;
                                break;
                            case (int)EnumLeadSourceConversionMetrics.DisqualifiedCount:
                                metric.DisqualifiedCount = uc.TotalCount;
                                break;
                            case (int)EnumLeadSourceConversionMetrics.ScheduledCount:
                                metric.ScheduledCount = uc.TotalCount;
                                break;
                            case (int)EnumLeadSourceConversionMetrics.ConsultedCount:
                                metric.ConsultedCount = uc.TotalCount;
                                break;
                            case (int)EnumLeadSourceConversionMetrics.ProceduredCount:
                                metric.ProceduredCount = uc.TotalCount;
                                break;
                            case (int)EnumLeadSourceConversionMetrics.RevenueTotal:
                                // As for lead sources, revenue comes from the TotalCount column of
                                // a row with the revenue type.
                                metric.Revenue = uc.TotalCount;
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Every member is included, whether or not any metric row matched them.
                buffer.Add(metric);
            }
            // Highest TotalCount first, with the member order kept among ties.
            buffer = SortUserMetrics(buffer);
            return buffer;
        }
        /// <summary>
        /// The same early-exit bubble sort as SortMetrics, applied to user metrics. The input list
        /// stays unchanged, and a new sorted list is returned.
        /// </summary>
        public static List<UserConversionMetric> SortUserMetrics(List<UserConversionMetric> metrics)
        {
            UserConversionMetric[] tempArray = metrics.ToArray();
            int counter = tempArray.Length;
            bool flag = true;
            for (int t = 1; (t <= counter - 1 && flag); t++)
            {
                flag = false;
                for (int i = 0; i < counter - 1; i++)
                {
                    if (tempArray[i + 1].TotalCount > tempArray[i].TotalCount)
                    {
                        UserConversionMetric temp = tempArray[i];
                        tempArray[i] = tempArray[i + 1];
                        tempArray[i + 1] = temp;
                        flag = true;
                    }
                }
            }
            List<UserConversionMetric> returnMetrics = new List<UserConversionMetric>();
            foreach (UserConversionMetric metric in tempArray)
            {
                returnMetrics.Add(metric);
            }
            return returnMetrics;
        }

        /// <summary>
        /// Always queries the provider with repId and the paging values, maps the rows through
        /// RepPerformanceMetric.ConvertFromList, then stores the result. repId 0 is the default
        /// passed when no rep is given.
        /// </summary>
        public static List<RepPerformanceMetric> RetrieveRepPerformanceMetrics(int accountId, DateTime start, DateTime end, int repId = 0,int PageSize = 0, int PageIndex = 0)
        {
            List<RepPerformanceMetric> buffer = new List<RepPerformanceMetric>();

            string cacheKey = string.Format("RepPerfRpt_{0}_{1}_{2}_{3}", accountId, start, end, repId);
            buffer = RepPerformanceMetric.ConvertFromList(SiteProvider.Metric.RepPerformanceReport(accountId, start, end, repId, PageSize, PageIndex));
            CacheData(cacheKey, buffer);
            return buffer;
        }

        /// <summary>
        /// A direct pass-through with no caching. The paging and sort arguments go to the provider
        /// unchanged, and the rows are converted by LeadResponseTimeMetric.ConvertFromList.
        /// </summary>
        public static List<LeadResponseTimeMetric> RetrieveLeadResponseTimeMetrics(int accountId, DateTime start, DateTime end, int repId = 0, int pag = 0, int rec = 25, int sort = 2, String sortType = "ASC")
        {
            return LeadResponseTimeMetric.ConvertFromList(SiteProvider.Metric.RetrieveLeadResponseTimeMetrics( accountId,  start,  end,  repId,  pag,  rec,  sort,  sortType));
        }

        /// <summary>
        /// Always fetches and then caches. ByActivityRep changes the provider query.
        /// </summary>
        public static List<RepResponseTimeMetric> RetrieveRepResponseTimeMetrics(int accountId, DateTime start, DateTime end, bool ByActivityRep = false)
        {
            List<RepResponseTimeMetric> buffer = new List<RepResponseTimeMetric>();

            string cacheKey = string.Format("RepRespTime_{0}_{1}_{2}", accountId, start, end);
            buffer = RepResponseTimeMetric.ConvertFromList(SiteProvider.Metric.RepResponseTime(accountId, start, end, ByActivityRep));
            CacheData(cacheKey, buffer);
            return buffer;
        }

        #region New Report Functions
        /// <summary>
        /// Cached per account. The three lead-source conversion reports use it to decide which rows
        /// appear in their output.
        /// </summary>
        public static List<LeadSourceContainer> GetLeadSources(int accountId)
        {
            List<LeadSourceContainer> returnMetric = new List<LeadSourceContainer>();

            string cacheKey = string.Format("LSCnversnRprt_LdSrces_{0}", accountId);
            if (ConfigManager.Settings.Metric.EnableCaching && (Cache[cacheKey] != null))
            {
                returnMetric = (List<LeadSourceContainer>)Cache[cacheKey];
            }
            else
            {
                // The list is cached exactly as the provider returned it, IsEMR sources included.
                // The filter is applied later in BuildMetrics.
                returnMetric = SiteProvider.LeadSource.GetByAccountId(accountId);
                CacheData(cacheKey, returnMetric);
            }

            return returnMetric;
        }

        /// <summary>
        /// Cached per account, as GetLeadSources is. It supplies the members that BuildUserMetrics
        /// turns into report rows.
        /// </summary>
        public static List<MemberContainer> GetMemberNames(int accountId)
        {
            List<MemberContainer> returnMetric = new List<MemberContainer>();

            string cacheKey = string.Format("UserCnversnRprt_User_{0}", accountId);
            if (ConfigManager.Settings.Metric.EnableCaching && (Cache[cacheKey] != null))
            {
                returnMetric = (List<MemberContainer>)Cache[cacheKey];
            }
            else
            {
                returnMetric = SiteProvider.Member.GetByAccountId(accountId);
                CacheData(cacheKey, returnMetric);
            }

            return returnMetric;
        }
        #endregion

        /// <summary>
        /// Puts key/value rows into a single funnel object. Keys "1" to "6" are matched in this
        /// order: new, follow-up, scheduled, consulted, procedured, disqualified. Any other key is
        /// ignored, and a repeated key overwrites the earlier value.
        /// </summary>
        public static AccountFunnelMetric RetrieveAccountFunnel(int accountId, DateTime start, DateTime end)
        {
            List<MetricKeyValueContainer> metricList = SiteProvider.Metric.RetrieveAccountFunnelMetrics(accountId, start, end);
            // A null or empty provider result still gives a funnel carrying the account and range,
            // with every count at its default.
            if(metricList == null || metricList.Count == 0)
            {
                return new AccountFunnelMetric {AccountId = accountId, Start = start, End = end };
            }
            AccountFunnelMetric metrics = new AccountFunnelMetric { AccountId = accountId, Start = start, End = end }; 
            foreach (MetricKeyValueContainer mkvc in metricList)
            {
                // A null or empty value is written back into the container as "0", so the
                // conversion below gives zero instead of failing. This changes the provider's
                // object in place.
                if(mkvc.Value == null || string.IsNullOrEmpty(mkvc.Value.ToString()))
                {
                    mkvc.Value = "0";
                }               
                if (mkvc.Key == "1")
                {
                    // Convert.ToInt32 parses the string form. For example "12" becomes 12, while
                    // non-numeric text throws a FormatException.
                    metrics.NewCount = Convert.ToInt32(mkvc.Value);
                }
                else if (mkvc.Key == "2")
                {
                    metrics.FollowUpCount = Convert.ToInt32(mkvc.Value);
                }
                else if (mkvc.Key == "3")
                {
                    metrics.ScheduledCount = Convert.ToInt32(mkvc.Value);
                }
                else if (mkvc.Key == "4")
                {
                    metrics.ConsultedCount = Convert.ToInt32(mkvc.Value);
                }
                else if (mkvc.Key == "5")
                {
                    metrics.ProceduredCount = Convert.ToInt32(mkvc.Value);
                }
                else if (mkvc.Key == "6")
                {
                    metrics.DisqualifiedCount = Convert.ToInt32(mkvc.Value);
                }
            }
            return metrics;
        }

        /// <summary>
        /// Start and end arrive as strings and go to the provider unchanged, along with the status,
        /// location, cancel, paging and sort arguments. The rows are mapped one by one, with no
        /// caching.
        /// </summary>
        public static List<AppointmentConfirmationMetric> RetrieveAppointmentConfirmation(int accountId, string start, string end, int status, int location, bool showCancel, int pag, int rec, int sort, string sortType)
        {
            return GetAppointmentConfirmationMetricCollectionFromContainerCollection(SiteProvider.Metric.RetrieveAppointmentConfirmation(accountId, start, end, status, location, showCancel,
                        pag, rec, sort, sortType));
        }

        /// <summary>
        /// Per-date appointment and confirmation totals for the range, mapped from provider rows
        /// without caching.
        /// </summary>
        public static List<DateWiseTotalApptConfMetric> RetrieveDateWiseTotalApptConf(int accountId, string start, string end)
        {
            return GetDateWiseTotalApptConfMetricCollectionFromContainerCollection(SiteProvider.Metric.RetrieveDateWiseTotalApptConf(accountId, start, end));
        }


        /// <summary>
        /// Maps each container in order. A null entry becomes a null item in the list, and a null
        /// recordSet throws a NullReferenceException from the foreach.
        /// </summary>
        public static List<AppointmentConfirmationMetric> GetAppointmentConfirmationMetricCollectionFromContainerCollection(List<AppointmentConfirmationMetricContainer> recordSet)
        {
            List<AppointmentConfirmationMetric> metrics = new List<AppointmentConfirmationMetric>();
            foreach (AppointmentConfirmationMetricContainer container in recordSet)
            {
                metrics.Add(GetAppointmentConfirmationMetricFromContainer(container));
            }
            return metrics;
        }

        /// <summary>
        /// The same mapping pattern for date-wise totals: one output item per input row, in the
        /// same order.
        /// </summary>
        public static List<DateWiseTotalApptConfMetric> GetDateWiseTotalApptConfMetricCollectionFromContainerCollection(List<DateWiseTotalApptConfContainer> recordSet)
        {
            List<DateWiseTotalApptConfMetric> metrics = new List<DateWiseTotalApptConfMetric>();
            foreach (DateWiseTotalApptConfContainer container in recordSet)
            {
                metrics.Add(GetDateWiseTotalApptConfMetricFromContainer(container));
            }
            return metrics;
        }

        /// <summary>
        /// Copies each field across. TotalCount is filled from the container's lower-case
        /// totalCount, which carries the total row count used for paging.
        /// </summary>
        public static AppointmentConfirmationMetric GetAppointmentConfirmationMetricFromContainer(AppointmentConfirmationMetricContainer container)
        {
            if (container == null)
            {
                return null;
            }
            else
            {
                return new AppointmentConfirmationMetric
                {
                    AccountId = container.AccountId,
                    LeadID = container.LeadID,
                    AppointmentId = container.AppointmentId,
                    MailScheduledCommID = container.MailScheduledCommID,
                    TextScheduledCommID = container.TextScheduledCommID,
                    CustomerID = container.CustomerID,
                    CustomerFirstName = container.CustomerFirstName,
                    CustomerLastName = container.CustomerLastName,
                    MailSendDate = container.MailSendDate,
                    TextSendDate = container.TextSendDate,
                    ScheduleDateTime = container.ScheduleDateTime,
                    ImageType = container.ImageType,
                    AppointmentStatus = container.AppointmentStatus,
                    EmailStatus = container.EmailStatus,
                    TextStatus = container.TextStatus,
                    Start = container.Start,
                    End = container.End,
                    ScheduleLocation = container.ScheduleLocation,
                    Phone1 = container.Phone1,
                    Phone2 = container.Phone2,
                    TotalCount = container.totalCount,
                    EmailStatusDesc = container.EmailStatusDesc,
                    TextStatusDesc = container.TextStatusDesc
                };
            }
        }

        /// <summary>
        /// Returns null for a null container. Otherwise it copies the date, the two totals and the
        /// range.
        /// </summary>
        public static DateWiseTotalApptConfMetric GetDateWiseTotalApptConfMetricFromContainer(DateWiseTotalApptConfContainer container)
        {
            if (container == null)
            {
                return null;
            }
            else
            {
                return new DateWiseTotalApptConfMetric
                {
                    AccountId = container.AccountId,
                    AptDate = container.AptDate,
                    TotalAppointment = container.TotalAppointment,
                    TotalConfirmed = container.TotalConfirmed,
                    Start = container.Start,
                    End = container.End
                };
            }
        }

        /// <summary>
        /// Call counts per day, as key/value pairs mapped straight from the provider rows.
        /// </summary>
        public static List<MetricKeyValue> GetCallCountByDay(int accountId, DateTime start, DateTime end)
        {
            return GetMetricKeyValueCollectionFromContainerCollection(SiteProvider.Metric.RetrieveCallCountByDay(accountId, start, end));
        }

        /// <summary>
        /// The same as GetCallCountByDay, but the provider groups calls by hour.
        /// </summary>
        public static List<MetricKeyValue> GetCallCountByHour(int accountId, DateTime start, DateTime end)
        {
            return GetMetricKeyValueCollectionFromContainerCollection(SiteProvider.Metric.RetrieveCallCountByHour(accountId, start, end));
        }

        /// <summary>
        /// Covers all history by running from a fixed early start date up to the current local
        /// time.
        /// </summary>
        public static List<MetricKeyValue> GetCallCountByDay(int accountId)
        {
            return GetCallCountByDay(accountId, new DateTime(2005, 01, 01), DateTime.Now);
        }

        /// <summary>
        /// Reads the cached Metric when caching is enabled and an entry exists. Otherwise it builds
        /// the Metric from the provider's container, and the result is null when the provider
        /// returns null.
        /// </summary>
        public static Metric GetMonthlyUsedCallMinutes(int accountId, int month, int year)
        {
            Metric returnMetric = null;
            string cacheKey = string.Format("GetMonthlyUsedCallMinutes_{0}_{1}_{2}", accountId, month, year);
            if (ConfigManager.Settings.Metric.EnableCaching && (Cache[cacheKey] != null))
            {
                returnMetric = (Metric)Cache[cacheKey];
            }
            else
            {
                returnMetric = GetMetricFromContainer(SiteProvider.Metric.RetrieveMonthlyCallMinutesByAccountId(accountId, month, year));
            }
            return returnMetric;
        }

        /// <summary>
        /// Returns null for a null container. Otherwise it passes every field positionally to the
        /// full constructor, so the argument order here must follow that constructor's parameter
        /// list.
        /// </summary>
        public static Metric GetMetricFromContainer(MetricContainer container)
        {
            if (container == null)
            {
                return null;
            }
            else
            {
                return new Metric(
                    container.Id,
                    container.MetricTypeId,
                    container.MetricTypeName,
                    container.MetricTypeDesc,
                    container.AccountId,
                    container.AccountName,
                    container.LeadId,
                    container.LeadFirstName,
                    container.LeadLastName,
                    container.LeadSourceId,
                    container.LeadSourceName,
                    container.EntityId,
                    container.EntityName,
                    container.Value_Integer,
                    container.Value_Double,
                    container.Value_Boolean,
                    container.Value_String,
                    container.TimeStamp_StartDate,
                    container.TimeStamp_EndDate,
                    container.TimeStamp_Year,
                    container.TimeStamp_intMonth,
                    container.TimeStamp_MonthName,
                    container.TimeStamp_intWeek,
                    container.TimeStamp_WeekName,
                    container.TimeStamp_intMonthDay,
                    container.TimeStamp_intQuarter);
            }
        }

        /// <summary>
        /// One Metric per container, in the same order. Null containers become null items.
        /// </summary>
        public static List<Metric> GetMetricCollectionFromContainerCollection(List<MetricContainer> recordSet)
        {
            List<Metric> returnCollection = new List<Metric>();
            foreach (MetricContainer container in recordSet)
            {
                returnCollection.Add(GetMetricFromContainer(container));
            }
            return returnCollection;
        }

        /// <summary>
        /// Copies Key and Value as they are, and does not replace empty values as
        /// RetrieveAccountFunnel does.
        /// </summary>
        public static MetricKeyValue GetMetricKeyValueFromContainer(MetricKeyValueContainer container)
        {
            if (container == null)
            {
                return null;
            }
            else
            {
                return new MetricKeyValue
                {
                    Key = container.Key,
                    Value = container.Value
                };
            }
        }

        /// <summary>
        /// Maps each key/value container in order. This is the shared converter behind the
        /// call-count methods.
        /// </summary>
        public static List<MetricKeyValue> GetMetricKeyValueCollectionFromContainerCollection(List<MetricKeyValueContainer> recordSet)
        {
            List<MetricKeyValue> returnCollection = new List<MetricKeyValue>();
            foreach (MetricKeyValueContainer container in recordSet)
            {
                returnCollection.Add(GetMetricKeyValueFromContainer(container));
            }
            return returnCollection;
        }

        /// <summary>
        /// Used by the older and referrer conversion reports, whose rows already hold every count.
        /// The container's RevenueTotal is mapped to Revenue, while AssistedCount and PendingCount
        /// are copied as they are.
        /// </summary>
        public static LeadSourceConversionMetric GetLeadSourceConversionMetricFromContainer(LeadSourceConversionMetricContainer container)
        {
            if (container == null)
            {
                return null;
            }
            else
            {
                return new LeadSourceConversionMetric
                {
                    LeadSourceId = container.LeadSourceId,
                    LeadSourceName=container.LeadSourceName,
                    Account = container.Account,
                    AssistedCount=container.AssistedCount,
                    AccountName = container.AccountName,
                    ConsultedCount = container.ConsultedCount,
                    DisqualifiedCount = container.DisqualifiedCount,
                    End=container.End,
                    PendingCount = container.PendingCount,
                   ProceduredCount = container.ProceduredCount,
                    ScheduledCount = container.ScheduledCount,
                    Start = container.Start,                    
                    TotalCount = container.TotalCount,
                    Revenue = container.RevenueTotal
                };
            }
        }

        /// <summary>
        /// One output item per provider row, with no pivoting or sorting. The provider's row order
        /// is therefore the report order.
        /// </summary>
        public static List<LeadSourceConversionMetric> GetLeadSourceConversionMetricCollectionFromContainerCollection(List<LeadSourceConversionMetricContainer> recordSet)
        {
            List<LeadSourceConversionMetric> returnCollection = new List<LeadSourceConversionMetric>();
            foreach (LeadSourceConversionMetricContainer container in recordSet)
            {
                returnCollection.Add(GetLeadSourceConversionMetricFromContainer(container));
            }
            return returnCollection;
        }

        /// <summary>
        /// Returns null for a null container. Otherwise it copies the account, the lead's id and
        /// name, and the lead-posted value.
        /// </summary>
        public static conversionreportDetailsMetric RetrieveConversionDetailsMetricFromContainer(conversionreportDetailsContainer container)
        {
            if (container == null)
            {
                return null;
            }
            else
            {
                return new conversionreportDetailsMetric
                {
                    AccountId = container.AccountId,
                    FirstName = container.FirstName,
                    LastName = container.LastName,
                    LeadId = container.LeadId,
                    LeadPosted = container.LeadPosted
                };
            }
        }

        /// <summary>
        /// Maps the detail rows in provider order, for
        /// RetrieveConversionMetricsByLeadPostedDetails.
        /// </summary>
        public static List<conversionreportDetailsMetric> RetrieveConversionDetailsMetricsCollectionFromContainerCollection(List<conversionreportDetailsContainer> recordSet)
        {
            List<conversionreportDetailsMetric> returnCollection = new List<conversionreportDetailsMetric>();
            foreach (conversionreportDetailsContainer container in recordSet)
            {
                returnCollection.Add(RetrieveConversionDetailsMetricFromContainer(container));
            }
            return returnCollection;
        }
    }
}
