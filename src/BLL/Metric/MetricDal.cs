/*
 * Serves account-scoped reporting queries through IMetricDal by passing each call to the Metric
 * method of the same name, with the arguments unchanged and in the same order, and returning that
 * result as is. The class keeps no state and needs no particular call order. It checks no
 * arguments, so date ranges, ids, paging and sort values all reach Metric untouched, and any
 * validation or empty-result handling is Metric's.
 */
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.Metric
{
    public class MetricDal : IMetricDal
    {
        /// <summary>
        /// Obsolete with no message, so the compiler warns at every call site; the non-obsolete
        /// RetrieveConversionMetrics... methods below take the same leading parameters.
        /// </summary>
        [Obsolete]
        public List<LeadSourceConversionMetric> RetrieveConversionsByLeadPosted(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveConversionsByLeadPosted(accountId, start, end));
        }
        [Obsolete]
        public List<LeadSourceConversionMetric> RetrieveConversionsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveConversionsByDateScheduled(accountId, start, end));
        }
        /// <summary>
        /// DateScheduled and ScheduledDate are separate Metric methods despite the similar names;
        /// each wrapper calls its own, so they must not be merged.
        /// </summary>
        [Obsolete]
        public List<LeadSourceConversionMetric> RetrieveConversionsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveConversionsByScheduledDate(accountId, start, end));
        }

        /// <summary>
        /// ByLastAttribution defaults to false, so callers can omit it and still pass only account
        /// and dates.
        /// </summary>
        public List<LeadSourceConversionMetric> RetrieveConversionMetricsByLeadPosted(int accountId, DateTime start, DateTime end, bool ByLastAttribution = false)
        {
            return (Metric.RetrieveConversionMetricsByLeadPosted(accountId, start, end, ByLastAttribution));
        }
        public List<UserConversionMetric> RetrieveConversionMetricsByUser(int accountId, DateTime start, DateTime end, bool onlyConsult)
        {
            return (Metric.RetrieveConversionMetricsByUser(accountId, start, end, onlyConsult));
        }
        /// <summary>
        /// The defaults (ReportType 1, LeadSourceID 0, referrerID 0) are forwarded as they are;
        /// what those values select is decided inside Metric.
        /// </summary>
        public List<conversionreportDetailsMetric> RetrieveConversionMetricsByLeadPostedDetails(int accountId, DateTime start, DateTime end, int ReportType = 1, int LeadSourceID = 0, int referrerID = 0)
        {
            return (Metric.RetrieveConversionMetricsByLeadPostedDetails(accountId, start, end, ReportType, LeadSourceID, referrerID));
        }

        public List<LeadSourceConversionMetric> RetrieveConversionMetricsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveConversionMetricsByDateScheduled(accountId, start, end));
        }

        public List<LeadSourceConversionMetric> RetrieveConversionMetricsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveConversionMetricsByScheduledDate(accountId, start, end));
        }

        /// <summary>
        /// repId, PageSize and PageIndex default to 0 and are passed straight through in that
        /// order; no paging is applied here.
        /// </summary>
        public List<RepPerformanceMetric> RetrieveRepPerformanceMetrics(int accountId, DateTime start, DateTime end, int repId = 0, int PageSize = 0, int PageIndex = 0)
        {
            return (Metric.RetrieveRepPerformanceMetrics(accountId, start, end, repId,PageSize,PageIndex));
        }

        public List<RepResponseTimeMetric> RetrieveRepResponseTimeMetrics(int accountId, DateTime start, DateTime end, bool ByActivityRep = false)
        {
            return (Metric.RetrieveRepResponseTimeMetrics(accountId, start, end, ByActivityRep));
        }

        /// <summary>
        /// Unlike the methods above, the paging and sort arguments have no defaults, so every
        /// caller must supply all of them.
        /// </summary>
        public List<LeadResponseTimeMetric> RetrieveLeadResponseTimeMetrics(int accountId, DateTime start, DateTime end, int repId, int pag, int rec, int sort, string sortType)
        {
            return (Metric.RetrieveLeadResponseTimeMetrics(accountId, start, end, repId, pag, rec, sort, sortType));
        }
        

        public List<LeadSourceConversionMetric> RetrieveReferrerConversionsByLeadPosted(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveReferrerConversionsByLeadPosted(accountId, start, end));
        }

        /// <summary>
        /// This three-argument overload calls Metric's three-argument form, not the longer overload
        /// below with its defaults, so the two may not return the same rows.
        /// </summary>
        public List<LeadSourceConversionMetric> RetrieveReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveReferrerConversionsByDateScheduled(accountId, start, end));
        }
        public List<LeadSourceConversionMetric> RetrieveReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end, int leadSourceID, bool ByLastAttribution = false, int ReportType = 1)
        {
            return (Metric.RetrieveReferrerConversionsByDateScheduled(accountId, start, end, leadSourceID, ByLastAttribution, ReportType));
        }
        public List<LeadSourceConversionMetric> RetrieveReferrerConversionsByScheduledDate(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveReferrerConversionsByScheduledDate(accountId, start, end));
        }

        /// <summary>
        /// Returns a single AccountFunnelMetric for the range rather than a list.
        /// </summary>
        public AccountFunnelMetric RetrieveAccountFunnel(int accountId, DateTime start, DateTime end)
        {
            return (Metric.RetrieveAccountFunnel(accountId, start, end));
        }

        /// <summary>
        /// start and end arrive as strings, not DateTime, and are not parsed here; their expected
        /// format is set by Metric.
        /// </summary>
        public List<AppointmentConfirmationMetric> RetrieveAppointmentConfirmation(int accountId, string start, string end, int status, int location, bool showCancel, int pag, int rec, int sort, string sortType)
        {
            return (Metric.RetrieveAppointmentConfirmation(accountId, start, end, status, location, showCancel, pag, rec, sort, sortType));
        }

        /// <summary>
        /// Takes string dates like the method above and forwards them without conversion.
        /// </summary>
        public List<DateWiseTotalApptConfMetric> RetrieveDateWiseTotalApptConf(int accountId, string start, string end)
        {
            return (Metric.RetrieveDateWiseTotalApptConf(accountId, start, end));
        }
    }
}
