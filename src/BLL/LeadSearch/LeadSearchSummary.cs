/*
 * Runs lead searches for an account and turns the data layer's rows into LeadSearchSummary objects
 * for lists, or LeadSearchExport objects for exports. Each static query passes its out totalCount
 * to one SiteProvider.LeadSearch method, which returns a list of containers. The
 * Get...CollectionFromContainerCollection helpers then map each container through the matching
 * single-row converter. The object-typed Query picks a data-layer method from filterById and the
 * numeric value in query, falling back to an unfiltered search.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LeadSearch
{
    /// <summary>
    /// Adds account, status, activity-count, rep and procedure fields to the inherited lead fields.
    /// LeadId, CustomerId, AccountId, the names, HL7Id, Phone, EmailAddress, DatePosted and
    /// LocationName are set here but not declared in this class.
    /// </summary>
    public class LeadSearchSummary : LeadSearchBase
    {
        public string AccountName { get; set; }
        public int Status { get; set; }
        public int ConsultStatus { get; set; }
        public int LastCallSeconds { get; set; }
        public int OriginalCallSeconds { get; set; }
        public int NumOfInboundCalls { get; set; }
        public int NumOfCalls { get; set; }
        public int NumOfEmails { get; set; }
        public int LeadSourceId { get; set; }
        public int LeadType { get; set; }
        public string LeadSourceName { get; set; }
        public int RepId { get; set; }
        public string RepFirstName { get; set; }
        public string RepLastName { get; set; }
        public string FullName { get { return string.Format("{0} {1}", FirstName, LastName).Trim(); } }
        public string RepFullName { get { return string.Format("{0} {1}", RepFirstName, RepLastName).Trim(); } }
        /// <summary>
        /// Empty when RepId is 0; otherwise the first name plus the last initial and a period, so
        /// "Ann" and "Lee" give "Ann L.".
        /// </summary>
        public string RepAbbrName { get { return RepId == 0 ? string.Empty : string.Format("{0} {1}.", RepFirstName, string.IsNullOrEmpty(RepLastName) ? "" : RepLastName.Substring(0, 1)).Trim(); } }
        public int ProcedureCount { get; set; }
        public string Procedure { get; set; }
        /// <summary>
        /// 6 maps to "Call"; any other LeadType, including 0, maps to "Web".
        /// </summary>
        public string LeadTypeName { get { return LeadType == 6 ? "Call" : "Web"; } }
        /// <summary>
        /// True for any non-empty HL7Id, including one made only of spaces.
        /// </summary>
        public bool IsInEMR { get { return !string.IsNullOrEmpty(HL7Id); } }
        public string StatusName { get; set; }
        /// <summary>
        /// A count of zero gives an empty string. Otherwise the procedure name gets a suffix only
        /// when the count exceeds 1: "Facial" with 3 gives "Facial (+ 3 more)". With 1 it gives
        /// "Facial " with a trailing space, since the result is not trimmed. A negative count also
        /// takes the no-suffix path.
        /// </summary>
        public string ProcedureText { get { return ProcedureCount == 0 ? string.Empty : string.Format("{0} {1}", this.Procedure, ProcedureCount > 1 ? string.Format("(+ {0} more)", ProcedureCount.ToString()) : string.Empty); } }
        public int ParentAccountId { get; set; }
        public bool ParentCompleted { get; set; }
        /// <summary>
        /// Copied from each row's container; the Query methods report their total through the out
        /// parameter instead.
        /// </summary>
        public int TotalCount { get; set; }
        public int NumOfText { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:LeadSearchSummary"/> class.
        /// </summary>
        public LeadSearchSummary()
        { }

        /// <summary>
        /// Used by GetLeadSearchSummaryFromContainer. Here parentAccountId comes before
        /// accountName, while the other constructor takes them in the opposite order. That
        /// int/string swap, together with the trailing NumOfText, is what tells the two overloads
        /// apart.
        /// </summary>
        public LeadSearchSummary(long leadId, int customerId, int accountId, int parentAccountId, string accountName, bool isParentCompleted, int leadTypeId, int leadSourceId, string leadSourceName,
            string firstName, string lastName, int status, int consultStatus, string statusName, string hL7Id,
            int procedureCount, string procedure, string phone, string emailAddress,
            int numOfCalls, int numOfEmails, int numOfInboundCalls, int lastCallSeconds, int originalCallSeconds, int repId, string repFirstName, string repLastName,
            DateTime datePosted, int totalCount, string LocationName, int NumOfText)
        {
            this.LeadId = leadId;
            this.CustomerId = customerId;
            this.AccountId = accountId;
            this.AccountName = accountName;
            this.LeadType = leadTypeId;
            this.LeadSourceId = leadSourceId;
            this.LeadSourceName = leadSourceName;
            this.ProcedureCount = procedureCount;
            this.Procedure = procedure;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Status = status;
            this.StatusName = statusName;
            this.ConsultStatus = consultStatus;
            this.HL7Id = hL7Id;
            this.Phone = phone;
            this.EmailAddress = emailAddress;
            this.NumOfCalls = numOfCalls;
            this.NumOfEmails = numOfEmails;
            this.NumOfInboundCalls = numOfInboundCalls;
            this.LastCallSeconds = lastCallSeconds;
            this.OriginalCallSeconds = originalCallSeconds;
            this.RepId = repId;
            this.RepFirstName = repFirstName;
            this.RepLastName = repLastName;
            this.ParentAccountId = parentAccountId;
            this.ParentCompleted = isParentCompleted;
            this.DatePosted = datePosted;
            this.TotalCount = totalCount;
            // The parameters LocationName and NumOfText share the properties' names, so this. is
            // required on the left; dropping it would assign each parameter to itself.
            this.LocationName = LocationName;
            this.NumOfText = NumOfText;
        }


       


        /// <summary>
        /// Takes accountName before parentAccountId and has no NumOfText parameter, so NumOfText
        /// stays 0.
        /// </summary>
        public LeadSearchSummary(long leadId, int customerId, int accountId, string accountName, int parentAccountId, bool isParentCompleted, int leadTypeId, int leadSourceId, string leadSourceName,
            string firstName, string lastName, int status, int consultStatus, string statusName, string hL7Id,
            int procedureCount, string procedure, string phone, string emailAddress,
            int numOfCalls, int numOfEmails, int numOfInboundCalls, int lastCallSeconds, int originalCallSeconds, int repId, string repFirstName, string repLastName,
            DateTime datePosted, int totalCount, string LocationName)
        {
            this.LeadId = leadId;
            this.CustomerId = customerId;
            this.AccountId = accountId;
            this.AccountName = accountName;
            this.ParentAccountId = parentAccountId;
            this.ParentCompleted = isParentCompleted;
            this.LeadType = leadTypeId;
            this.LeadSourceId = leadSourceId;
            this.LeadSourceName = leadSourceName;
            this.ProcedureCount = procedureCount;
            this.Procedure = procedure;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Status = status;
            this.StatusName = statusName;
            this.ConsultStatus = consultStatus;
            this.HL7Id = hL7Id;
            this.Phone = phone;
            this.EmailAddress = emailAddress;
            this.NumOfCalls = numOfCalls;
            this.NumOfEmails = numOfEmails;
            this.NumOfInboundCalls = numOfInboundCalls;
            this.LastCallSeconds = lastCallSeconds;
            this.OriginalCallSeconds = originalCallSeconds;
            this.RepId = repId;
            this.RepFirstName = repFirstName;
            this.RepLastName = repLastName;
            this.DatePosted = datePosted;
            this.TotalCount = totalCount;
            this.LocationName = LocationName;
        }

        /// <summary>
        /// filterById chooses what query means: 1 is a lead source id, 2 a rep id, 3 a procedure
        /// id. A value above zero runs the matching filtered search. Zero, a negative value, or any
        /// filterById other than 1 to 3 runs QueryAll with the same sorting, dates and paging.
        /// </summary>
        public static List<LeadSearchSummary> Query(object query, int accountId, int sortById, int filterById, bool descending,
            DateTime start, DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            // An out parameter must be set on every path; every branch below overwrites it through
            // the data-layer call.
            totalCount = 0;
            List<LeadSearchSummary> retvalue = new List<LeadSearchSummary>();

            switch (filterById)
            {
                case 1:

                    int source = 0;
                    // Convert.ToInt32 parses a string, converts a number, and returns 0 for null.
                    // A non-numeric string such as "abc" throws; the empty catch keeps source at 0
                    // and the search falls through to QueryAll. A double is rounded, so 2.6
                    // selects source 3.
                    try { source = Convert.ToInt32(query); }
                    catch { }

                    if (source > 0)
                    {
                        retvalue = GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryByLeadSource(accountId,
                            source, sortById, descending, start, end, pageIndex, pageSize, out totalCount));
                    }
                    else
                    {
                        retvalue = GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryAll(accountId,
                            sortById, descending, start, end,
                            pageIndex, pageSize, out totalCount));
                    }
                    break;

                case 2:

                    int rep = 0;
                    // Uses the same conversion and fallback as the lead source: query "12" gives
                    // rep 12 and QueryByRepId, while an unparsable value gives 0 and QueryAll.
                    try { rep = Convert.ToInt32(query); }
                    catch { }

                    if (rep > 0)
                    {
                        retvalue = GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryByRepId(accountId, rep,
                            sortById, descending, start, end, pageIndex, pageSize, out totalCount));
                    }
                    else
                    {
                        retvalue = GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryAll(accountId,
                            sortById, descending, start, end,
                            pageIndex, pageSize, out totalCount));
                    }
                    break;

                case 3:

                    int proc = 0;
                    // Uses the same parsing; a positive value runs QueryByProcedure.
                    try { proc = Convert.ToInt32(query); }
                    catch { }

                    if (proc > 0)
                    {
                        retvalue = GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryByProcedure(accountId, proc,
                            sortById, descending, start, end, pageIndex, pageSize, out totalCount));
                    }
                    else
                    {
                        retvalue = GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryAll(accountId,
                            sortById, descending, start, end,
                            pageIndex, pageSize, out totalCount));
                    }
                    break;

                default:
                    // Reached for filterById 0 or any value outside 1 to 3; query is not read at
                    // all on this path.
                    retvalue = GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryAll(accountId,
                        sortById, descending, start, end,
                        pageIndex, pageSize, out totalCount));
                    break;
            }

            return retvalue;
        }


        /// <summary>
        /// Sends all filters to one data-layer call, including locationid, which the object-typed
        /// Query has no way to pass.
        /// </summary>
        public static List<LeadSearchSummary> Query(int accountId, int repId, int leadSourceId,
            int procedureId, int typeId, int status, int locationid, int sortById, bool descending, DateTime start,
            DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;

            return GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.Query(accountId, repId, leadSourceId,
                procedureId, typeId, status, locationid, sortById,
                descending, start, end, pageIndex, pageSize, out totalCount));

        }

        /// <summary>
        /// Hands the caller-built query string to the data layer as is; no account, filter or
        /// paging arguments are added here.
        /// </summary>
        public static List<LeadSearchSummary> QueryWithFinalSql(string finalQuery, out int totalCount)
        {
            totalCount = 0;

            return GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryWithFinalSql(finalQuery, out totalCount));
        }

        /// <summary>
        /// Takes the same filter arguments as the filtered Query, but the rows come back as export
        /// containers and are mapped to LeadSearchExport.
        /// </summary>
        public static List<LeadSearchExport> Export(int accountId, int repId, int leadSourceId,
          int procedureId, int typeId, int status, int locationId, int sortById, bool descending, DateTime start,
          DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;

            return GetLeadSearchExportCollectionFromContainerCollection(SiteProvider.LeadSearch.Export(accountId, repId, leadSourceId,
                procedureId, typeId, status, locationId, sortById,
                descending, start, end, pageIndex, pageSize, out totalCount));

        }

        /// <summary>
        /// The export counterpart of QueryWithFinalSql, with the same pass-through of the query
        /// string.
        /// </summary>
        public static List<LeadSearchExport> ExportWithFinalSql(string finalQuery, out int totalCount)
        {
            totalCount = 0;

            return GetLeadSearchExportCollectionFromContainerCollection(SiteProvider.LeadSearch.ExportWithFinalSql(finalQuery, out totalCount));
        }

        /// <summary>
        /// Adds childAccountId next to accountId and takes no location filter, unlike the other
        /// filtered searches.
        /// </summary>
        public static List<LeadSearchSummary> QueryParentAccount(int accountId, int childAccountId, int repId, int leadSourceId,
         int procedureId, int typeId, int status, int sortById, bool descending, DateTime start,
         DateTime end, int pageIndex, int pageSize, out int totalCount)
        {
            totalCount = 0;
            return GetLeadSearchSummaryCollectionFromContainerCollection(SiteProvider.LeadSearch.QueryParent(accountId, childAccountId, repId, leadSourceId,
                procedureId, typeId, status, sortById,
                descending, start, end, pageIndex, pageSize, out totalCount));

        }

        /// <summary>
        /// The number of leads Query finds for the same arguments (its totalCount).
        /// </summary>
        public static int QueryCount(object query, int accountId, int sortById, int filterById, bool descending,
            DateTime start, DateTime end, int pageIndex, int pageSize)
        {
            int totalCount;
            // Runs the full search and discards the returned page, so a count costs as much as
            // fetching one page; pageIndex and pageSize are still sent.
            Query(query, accountId, sortById, filterById, descending, start, end, pageIndex, pageSize, out totalCount);
            return totalCount;
        }

        public static LeadSearchSummary GetLeadSearchSummaryFromContainer(LeadSearchSummaryContainer container)
        {
            // A null container maps to null rather than throwing, so the collection helper can
            // place null entries in its result.
            if (container == null)
            { return null; }

            // Arguments follow the first constructor's order, with parentAccountId before
            // AccountName and NumOfText last, so NumOfText is carried over.
            return new LeadSearchSummary(container.LeadId, container.CustomerId, container.AccountId, container.ParentAccountId, container.AccountName,
                container.ParentCompleted, container.LeadType, container.LeadSourceId, container.LeadSourceName,
                container.FirstName, container.LastName, container.Status, container.ConsultStatus, container.StatusName, container.HL7Id,
                container.ProcedureCount, container.Procedure, container.Phone, container.EmailAddress,
                container.NumOfCalls, container.NumOfEmails, container.NumOfInboundCalls, container.LastCallSeconds,
                container.OriginalCallSeconds, container.RepId, container.RepFirstName, container.RepLastName, container.DatePosted,
                container.TotalCount, container.LocationName, container.NumOfText);
        }

        public static List<LeadSearchSummary> GetLeadSearchSummaryCollectionFromContainerCollection(List<LeadSearchSummaryContainer> recordSet)
        {
            // Keeps the data layer's order and length: an empty list gives an empty list and a
            // null element gives a null entry. A null recordSet makes the foreach throw.
            List<LeadSearchSummary> retValue = new List<LeadSearchSummary>();

            foreach (LeadSearchSummaryContainer container in recordSet)
            {
                retValue.Add(GetLeadSearchSummaryFromContainer(container));
            }

            return retValue;
        }

        public static LeadSearchExport GetLeadSearchExportFromContainer(LeadSearchExportContainer cc)
        {
            if (cc == null)
            { return null; }

            // ScheduledById is passed as the literal 0, so exported rows always have ScheduledById
            // 0 while ScheduledBy keeps its text. strGender feeds Gender, and DoNotText and
            // DoNotEmail go to dontText and dontEmail in that order.
            return new LeadSearchExport(cc.LeadId, cc.CustomerId, cc.LeadType, cc.FirstName, cc.LastName, cc.PostDate, cc.RepId, cc.RepFirstName,
                cc.RepLastName, cc.Address, cc.City, cc.StateId, cc.StateName, cc.Postal, cc.PhoneNumber, cc.CellNumber, cc.EmailAddress, cc.DOB, cc.StatusId,
                cc.StatusName, cc.LeadSourceId, cc.LeadSourceName, cc.ReferralId, cc.ReferralName, cc.Keywords, cc.ReferredBy, cc.ProviderTitle,
                cc.ProviderFirstName, cc.ProviderLastName, cc.ProcedureName, cc.ProcedureCount, cc.ScheduledDate, cc.DateOfConsult, 0, cc.ScheduledBy,
                cc.Reminder, cc.PatientComments, cc.AboutThePatient, cc.NumCalls, cc.NumEmails, cc.LastAttempt, cc.CustomOne, cc.CustomTwo,
                cc.CustomThree, cc.CustomFour, cc.CustomFive, cc.CustomSix, cc.CustomSeven, cc.PostDate2, cc.HL7PatientID, cc.strGender, cc.LocationName, cc.NumText, cc.DoNotText, cc.DoNotEmail);

        }

        public static List<LeadSearchExport> GetLeadSearchExportCollectionFromContainerCollection(List<LeadSearchExportContainer> recordSet)
        {
            // Uses the same mapping loop as the summary collection helper, with the same handling
            // of empty lists and null elements.
            List<LeadSearchExport> retValue = new List<LeadSearchExport>();

            foreach (LeadSearchExportContainer container in recordSet)
            {
                retValue.Add(GetLeadSearchExportFromContainer(container));
            }

            return retValue;
        }
    }
}
