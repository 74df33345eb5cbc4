/*
 * Declares reporting queries. These cover lead-source and referrer conversions counted by lead
 * posted date or by scheduling date, conversion details, per-user conversions, the account funnel,
 * appointment confirmations, rep performance and lead response times. Most reports take an account
 * id and a DateTime range, but the two appointment-confirmation reads take their range as strings.
 */
using PELVELIN.BLL.MarketingCampaign;
using PELVELIN.DAL;
using System;
using System.Collections.Generic;

namespace PELVELIN.BLL.Metric
{
    /// <summary>
    /// Starts at 1, so 0 is not a conversion type.
    /// </summary>
    public enum LeadSourceReferrerConversionType
    {
        Referrer = 1,
        Direct = 2,
        Unknown = 3
    }

    public interface IMetricDal
    {
        List<LeadSourceConversionMetric> RetrieveConversionsByLeadPosted(int accountId, DateTime start, DateTime end);
        List<LeadSourceConversionMetric> RetrieveConversionsByDateScheduled(int accountId, DateTime start, DateTime end);
        List<LeadSourceConversionMetric> RetrieveConversionsByScheduledDate(int accountId, DateTime start, DateTime end);

        List<LeadSourceConversionMetric> RetrieveReferrerConversionsByLeadPosted(int accountId, DateTime start, DateTime end);
        List<LeadSourceConversionMetric> RetrieveReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end);
        /// <summary>
        /// This overload adds a lead source id, a last-attribution flag that defaults to false, and
        /// ReportType, which defaults to 1.
        /// </summary>
        List<LeadSourceConversionMetric> RetrieveReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end, int leadSourceID, bool ByLastAttribution = false , int ReportType = 1);
        
        List<LeadSourceConversionMetric> RetrieveReferrerConversionsByScheduledDate(int accountId, DateTime start, DateTime end);

        List<LeadSourceConversionMetric> RetrieveConversionMetricsByLeadPosted(int accountId, DateTime start, DateTime end, bool ByLastAttribution = false);
        List<UserConversionMetric> RetrieveConversionMetricsByUser(int accountId, DateTime start, DateTime end, bool onlyConsult);
        /// <summary>
        /// ReportType defaults to 1, and LeadSourceID and referrerID default to 0.
        /// </summary>
        List<conversionreportDetailsMetric> RetrieveConversionMetricsByLeadPostedDetails(int accountId, DateTime start, DateTime end, int ReportType = 1, int LeadSourceID=0, int referrerID=0);
        List<LeadSourceConversionMetric> RetrieveConversionMetricsByDateScheduled(int accountId, DateTime start, DateTime end);
        List<LeadSourceConversionMetric> RetrieveConversionMetricsByScheduledDate(int accountId, DateTime start, DateTime end);

        AccountFunnelMetric RetrieveAccountFunnel(int accountId, DateTime start, DateTime end);
        /// <summary>
        /// Paging and sorting have defaults: pag 0, rec 5000, sort 1 and sortType "ASC". These
        /// defaults are compiled into each call site.
        /// </summary>
        List<AppointmentConfirmationMetric> RetrieveAppointmentConfirmation(int accountId, string start, string end, int status = 0, int location = 0, bool showCancel = false, int pag = 0, int rec = 5000, int sort = 1, string sortType = "ASC");
        List<DateWiseTotalApptConfMetric> RetrieveDateWiseTotalApptConf(int accountId, string start, string end);

        /// <summary>
        /// repId, PageSize and PageIndex all default to 0.
        /// </summary>
        List<RepPerformanceMetric> RetrieveRepPerformanceMetrics(int accountId, DateTime start, DateTime end, int repId = 0, int PageSize = 0, int PageIndex = 0);

        /// <summary>
        /// Takes the same paging and sorting parameters as RetrieveAppointmentConfirmation but with
        /// no defaults, so every caller passes all four.
        /// </summary>
        List<LeadResponseTimeMetric> RetrieveLeadResponseTimeMetrics(int accountId, DateTime start, DateTime end, int repId, int pag, int rec, int sort, string sortType);
    }
}
