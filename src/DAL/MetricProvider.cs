/*
 * Base for metric report providers: the constructor copies the metric settings from configuration,
 * and the static Instance property creates the concrete subclass named there once and reuses it.
 * Abstract report methods define what that subclass must supply. The protected virtual helpers
 * below turn reader rows into report containers: a per-row mapper reads named columns through the
 * lenient DataAdapter readers, and a paired collection method calls it once per Read until the
 * reader is exhausted. Because every helper is virtual, a subclass can pass its reader to the
 * matching collection method and override any mapper to change the column mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace PELVELIN.DAL
{
    public abstract class MetricProvider : DataAdapter
    {
        /// <summary>
        /// Runs for every subclass, so each instance starts with the connection string, caching
        /// flag and cache duration from the metric section of ConfigManager.Settings; ExcelPath
        /// keeps its base default.
        /// </summary>
        public MetricProvider()
        {
            ConnectionString = ConfigManager.Settings.Metric.ConnectionString;
            EnableCaching = ConfigManager.Settings.Metric.EnableCaching;
            CacheDuration = ConfigManager.Settings.Metric.CacheDuration;
        }

        #region Static Fields
        /// <summary>
        /// Holds the provider once Instance has created it; being static, it lasts for the life of
        /// the AppDomain.
        /// </summary>
        private static MetricProvider instance = null;
        #endregion

        #region Public Properties

        ///<summary>
        /// Returns the metric provider whose type is named in the configuration, created on first use
        ///</summary>
        public static MetricProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    // Type.GetType resolves the configured name; for a type outside this assembly
                    // and the core library the name must be assembly-qualified, or it returns null
                    // and CreateInstance throws ArgumentNullException. The type needs a public
                    // parameterless constructor and must derive from MetricProvider, or the cast
                    // throws InvalidCastException; that constructor also runs the base constructor
                    // above.
                    instance = (MetricProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Metric.ProviderType));
                    return instance;
                }
                else { return instance; }
            }
        }
        #endregion

        /// <summary>
        /// Each abstract member below is a report query the concrete provider implements; most take
        /// an account id and a DateTime start/end range, and every return type has a mapper in the
        /// conversion region.
        /// </summary>
        public abstract List<LeadSourceConversionMetricContainer> LeadSourceConversionsByLeadPosted(int accountId, DateTime start, DateTime end);

        /// <summary>
        /// Defaults on optional parameters are taken from the declared type at the call site, so a
        /// call through Instance gets ReportType 1 and ids 0 even if an override declares other
        /// defaults; the same holds for every optional parameter in this list.
        /// </summary>
        public abstract List<conversionreportDetailsContainer> RetrieveConversionMetricsByLeadPostedDetails(int accountId, DateTime start, DateTime end, int ReportType = 1, int LeadSourceID = 0, int referrerID = 0);
        
        /// <summary>
        /// This and LeadSourceConversionsByScheduledDate are separate abstract members with
        /// identical signatures, so each must be implemented and callers choose one by name.
        /// </summary>
        public abstract List<LeadSourceConversionMetricContainer> LeadSourceConversionsByDateScheduled(int accountId, DateTime start, DateTime end);
        public abstract List<LeadSourceConversionMetricContainer> LeadSourceConversionsByScheduledDate(int accountId, DateTime start, DateTime end);
        public abstract List<LeadSourceMetricContainer> LeadSourceConversionMetricsByLeadPosted(int accountId, DateTime start, DateTime end, bool ByLastAttribution = false);
        public abstract List<UserMetricContainer> RetrieveConversionMetricsByUser(int accountId, DateTime start, DateTime end, bool onlyConsult);
        public abstract List<LeadSourceMetricContainer> LeadSourceConversionMetricsByDateScheduled(int accountId, DateTime start, DateTime end);
        public abstract List<LeadSourceMetricContainer> LeadSourceConversionMetricsByScheduledDate(int accountId, DateTime start, DateTime end);
        /// <summary>
        /// repId, PageSize and PageIndex default to 0; each rep row carries TotalCount, which the
        /// rep performance mapper copies into every container.
        /// </summary>
        public abstract List<RepPerformanceMetricContainer> RepPerformanceReport(int accountId, DateTime start, DateTime end, int repId = 0, int PageSize = 0, int PageIndex = 0);
        /// <summary>
        /// Unlike the list queries, this returns a single MetricContainer and selects by month and
        /// year rather than by date range.
        /// </summary>
        public abstract MetricContainer RetrieveMonthlyCallMinutesByAccountId(int accountId, int month, int year);
        public abstract List<MetricKeyValueContainer> RetrieveCallCountByDay(int accountId, DateTime start, DateTime end);
        public abstract List<MetricKeyValueContainer> RetrieveCallCountByHour(int accountId, DateTime start, DateTime end);
        public abstract List<RepResponseTimeMetricContainer> RepResponseTime(int accountId, DateTime start, DateTime end, bool RepResponseTime = false);
        public abstract List<LeadSourceConversionMetricContainer> ReferrerConversionsByLeadPosted(int accountId, DateTime start, DateTime end);
        public abstract List<LeadSourceConversionMetricContainer> ReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end);
        /// <summary>
        /// leadSourceId has no default, so a call with only the account and range binds to the
        /// overload above, never to this one.
        /// </summary>
        public abstract List<LeadSourceConversionMetricContainer> ReferrerConversionsByDateScheduled(int accountId, DateTime start, DateTime end, int leadSourceId, bool ByLastAttribution = false,int ReportType=1);
        public abstract List<LeadSourceConversionMetricContainer> ReferrerConversionsByScheduledDate(int accountId, DateTime start, DateTime end);
        public abstract List<MetricKeyValueContainer> RetrieveAccountFunnelMetrics(int accountId, DateTime start, DateTime end);
        /// <summary>
        /// start and end are strings here and in RetrieveDateWiseTotalApptConf; the appointment
        /// mappers copy them into each container as given.
        /// </summary>
        public abstract List<AppointmentConfirmationMetricContainer> RetrieveAppointmentConfirmation(int accountId, string start, string end, int status, int location, bool showCancel, int pag, int rec, int sort, string sortType);
        public abstract List<DateWiseTotalApptConfContainer> RetrieveDateWiseTotalApptConf(int accountId, string start, string end);
        public abstract List<LeadResponseTimeMetricContainer> RetrieveLeadResponseTimeMetrics(int accountId, DateTime start, DateTime end, int repId, int pag, int rec, int sort, string sortType);
        #region DataReader Conversion 

        /// <summary>
        /// Maps one conversion row. The counts come from the current row, while Account, Start and
        /// End are copied from the arguments, so every row of one call shares them. A missing or
        /// NULL count column gives 0 and a missing revenue gives 0.0, so absent data reads as zero
        /// rather than failing.
        /// </summary>
        protected virtual LeadSourceConversionMetricContainer GetLeadSourceConversionContainerFromDataReader(IDataReader reader, int accountId, DateTime start, DateTime end)
        {
            return new LeadSourceConversionMetricContainer()
            {
                LeadSourceId = GetInteger(reader, "intSourceID"),
                LeadSourceName = GetString(reader, "strSourceName"),
                TotalCount = GetInteger(reader, "TotalCount"),
                AssistedCount = GetInteger(reader, "TotalAssistedCount"),
                DisqualifiedCount = GetInteger(reader, "TotalDisqualifiedCount"),
                PendingCount = GetInteger(reader, "TotalPendingCount"),
                ScheduledCount = GetInteger(reader, "TotalScheduledCount"),
                ProceduredCount = GetInteger(reader, "TotalProcedureCount"),
                ConsultedCount=GetInteger(reader, "TotalConsultedCount"),
                End=end,
                Start=start,
                Account=accountId,
                RevenueTotal=GetDouble(reader,"TotalRevenueAmount")
            };

        }
        /// <summary>
        /// Maps one detail row to lead id, customer name and posting time; a NULL or unparseable
        /// dtLeadPosted becomes DateTime.MinValue through GetDateTime.
        /// </summary>
        protected virtual conversionreportDetailsContainer GetLeadSourceConversionDetailsContainerFromDataReader(IDataReader reader)
        {
            return new conversionreportDetailsContainer()
            {
                LeadId = GetInteger(reader, "intLeadId"),
                        FirstName=GetString(reader, "strCustomerFirstName"),
                        LastName=GetString(reader, "strCustomerLastName"),
                        LeadPosted=GetDateTime(reader, "dtLeadPosted")

            };
        }
        /// <summary>
        /// Maps one appointment-confirmation row. AccountId, Start and End come from the arguments,
        /// with the strings passed through as given; every other field reads a column of the
        /// current row. The three date fields use GetDateTime, so an absent send or schedule time
        /// arrives as DateTime.MinValue, and the id and status fields arrive as 0 when NULL.
        /// TotalCount is read from each row, so it is repeated on every container rather than
        /// returned separately.
        /// </summary>
        protected virtual AppointmentConfirmationMetricContainer GetAppointmentConfirmationContainerFromDataReader(IDataReader reader, int accountId, string start, string end)
        {
            return new AppointmentConfirmationMetricContainer()
            {
                AccountId = accountId,
                LeadID = GetInteger(reader, "intLeadID"),
                AppointmentId = GetInteger(reader, "intLeadActivityID"),
                MailScheduledCommID = GetInteger(reader, "MailScheduledCommID"),
                TextScheduledCommID = GetInteger(reader, "TextScheduledCommID"),
                CustomerID = GetInteger(reader, "intCustomerID"),
                CustomerFirstName = GetString(reader, "strCustomerFirstName"),
                CustomerLastName = GetString(reader, "strCustomerLastName"),
                MailSendDate = GetDateTime(reader, "MailSendDate"),
                TextSendDate = GetDateTime(reader, "TextVoiceSendDate"),
                ScheduleDateTime = GetDateTime(reader, "dtScheduleDateTime"),
                ImageType = GetInteger(reader, "intImageType"),
                AppointmentStatus = GetInteger(reader, "intAppointmentStatus"),
                EmailStatus = GetInteger(reader, "EmailStatus"),
                TextStatus = GetInteger(reader, "TextStatus"),
                End = end,
                Start = start,
                ScheduleLocation = GetInteger(reader, "intScheduleLocation"),
                Phone1 = GetString(reader, "strPhone1"),
                Phone2 = GetString(reader, "strPhone2"),
                totalCount = GetInteger(reader, "TotalCount"),
                EmailStatusDesc = GetString(reader, "EmailCommStatus"),
                TextStatusDesc = GetString(reader, "TextCommStatus")
            };

        }
        /// <summary>
        /// Maps one per-day total row; AptDate becomes DateTime.MinValue when its column is NULL,
        /// and both totals become 0.
        /// </summary>
        protected virtual DateWiseTotalApptConfContainer GetDateWiseTotalApptConfContainerFromDataReader(IDataReader reader, int accountId, string start, string end)
        {
            return new DateWiseTotalApptConfContainer()
            {
                AccountId = accountId,
                End = end,
                Start = start,
                AptDate= GetDateTime(reader, "AptDate"),
                TotalAppointment= GetInteger(reader, "TotalAppointment"),
                TotalConfirmed = GetInteger(reader, "TotalConfirmed")
            };

        }
        /// <summary>
        /// Every collection method follows this pattern: Read moves to the first row before any
        /// mapping, so a reader with no rows gives an empty list, never null. The reader is left
        /// open and is not moved to a next result set; closing it stays with the caller.
        /// </summary>
        protected virtual List<LeadSourceConversionMetricContainer> GetLeadSourceConversionMetricContainerCollectionFromDataReader(IDataReader reader, int accountId, DateTime start, DateTime end)
        {
            var result = new List<LeadSourceConversionMetricContainer>();
            while (reader.Read())
            {
                result.Add(GetLeadSourceConversionContainerFromDataReader(reader, accountId, start, end));
            }

            return result;
        }
        protected virtual List<conversionreportDetailsContainer> GetLeadSourceConversionDetailsMetricContainerCollectionFromDataReader(IDataReader reader)
        {
            var result = new List<conversionreportDetailsContainer>();
            while (reader.Read())
            {
                result.Add(GetLeadSourceConversionDetailsContainerFromDataReader(reader));
            }

            return result;
        }
        protected virtual List<AppointmentConfirmationMetricContainer> GetAppointmentConfirmationMetricContainerCollectionFromDataReader(IDataReader reader, int accountId, string start, string end)
        {
            var result = new List<AppointmentConfirmationMetricContainer>();
            while (reader.Read())
            {
                result.Add(GetAppointmentConfirmationContainerFromDataReader(reader, accountId, start, end));
            }

            return result;
        }
        protected virtual List<DateWiseTotalApptConfContainer> GetDateWiseTotalApptConfMetricContainerCollectionFromDataReader(IDataReader reader, int accountId, string start, string end)
        {
            var result = new List<DateWiseTotalApptConfContainer>();
            while (reader.Read())
            {
                result.Add(GetDateWiseTotalApptConfContainerFromDataReader(reader, accountId, start, end));
            }

            return result;
        }


        /// <summary>
        /// Maps a lead-source row to its id, count and Type code; the Type value is copied as read.
        /// </summary>
        protected virtual LeadSourceMetricContainer GetLeadSourceMetricContainerFromDataReader(IDataReader reader, int accountId, DateTime start, DateTime end)
        {
            return new LeadSourceMetricContainer()
            {
                LeadSourceId = GetInteger(reader, "intLeadSourceId"),
                TotalCount = GetInteger(reader, "TotalCount"),
                Type = GetInteger(reader, "Type")
            };

        }
        /// <summary>
        /// Same shape as the lead-source mapper, keyed by the intAssignUser column instead of a
        /// lead source id.
        /// </summary>
        protected virtual UserMetricContainer GetUserMetricContainerFromDataReader(IDataReader reader, int accountId, DateTime start, DateTime end)
        {
            return new UserMetricContainer()
            {
                UserId = GetInteger(reader, "intAssignUser"),
                TotalCount = GetInteger(reader, "TotalCount"),
                Type = GetInteger(reader, "Type")
            };

        }
        protected virtual List<LeadSourceMetricContainer> GetLeadSourceMetricContainerCollectionFromDataReader(IDataReader reader, int accountId, DateTime start, DateTime end)
        {
            var result = new List<LeadSourceMetricContainer>();
            while (reader.Read())
            {
                result.Add(GetLeadSourceMetricContainerFromDataReader(reader, accountId, start, end));
            }

            return result;
        }
        protected virtual List<UserMetricContainer> GetUserMetricContainerCollectionFromDataReader(IDataReader reader, int accountId, DateTime start, DateTime end)
        {
            var result = new List<UserMetricContainer>();
            while (reader.Read())
            {
                result.Add(GetUserMetricContainerFromDataReader(reader, accountId, start, end));
            }

            return result;
        }

        /// <summary>
        /// Maps one rep performance row. ResponseMinute_Avg is read with GetInteger, so the column
        /// must hold whole numbers: text such as "12.5" fails the parse and gives 0, as does any
        /// NULL counter.
        /// </summary>
        protected virtual RepPerformanceMetricContainer GetRepPerformanceContainerFromDataReader(IDataReader reader)
        {
            return new RepPerformanceMetricContainer()
            {
                RepId = GetInteger(reader, "intContactId"),
                RepFirstName = GetString(reader, "strFirstName"),
                RepLastName = GetString(reader, "strLastName"),
                AppointmentCount = GetInteger(reader, "intApptCount"),
                ManagedLeads = GetInteger(reader, "intTotalLeadCount"),
                ConvertedLeadCount = GetInteger(reader, "intConvertedLeads"),
                CallsMade = GetInteger(reader, "intCallCount"),
                EmailsSent = GetInteger(reader, "intEmailsSent"),
                ResponseMinute_Avg = GetInteger(reader, "intResponseMinutes"),
                TotalCount = GetInteger(reader, "TotalCount"),
                TextSent = GetInteger(reader, "intTextSent")
            };

        }
        protected virtual List<RepPerformanceMetricContainer> GetRepPerformanceMetricContainerCollectionFromDataReader(IDataReader reader)
        {
            var result = new List<RepPerformanceMetricContainer>();
            while (reader.Read())
            {
                result.Add(GetRepPerformanceContainerFromDataReader(reader));
            }

            return result;
        }

        /// <summary>
        /// Maps one rep response-time row, taking AccountId from the row rather than an argument;
        /// AvgResponseMinutes must also be a whole number for GetInteger to return it instead of 0.
        /// </summary>
        protected virtual RepResponseTimeMetricContainer GetRepResponseTimeMetricContainerFromDataReader(IDataReader reader)
        {
            return new RepResponseTimeMetricContainer()
            {
                AccountId = GetInteger(reader, "intAccountId"),
                RepId = GetInteger(reader, "intContactId"),
                FirstName = GetString(reader, "strFirstName"),
                LastName = GetString(reader, "strLastName"),
                LeadCount = GetInteger(reader, "LeadCount"),
                ResponseMinutes = GetInteger(reader, "AvgResponseMinutes")
            };
        }
        protected virtual List<RepResponseTimeMetricContainer> GetRepResponseTimeMetricContainerCollectionFromDataReader(IDataReader reader)
        {
            var result = new List<RepResponseTimeMetricContainer>();
            while (reader.Read())
            {
                result.Add(GetRepResponseTimeMetricContainerFromDataReader(reader));
            }

            return result;
        }

        /// <summary>
        /// Maps one lead response row. It expects the rep column as RepId, not intContactId as the
        /// rep mappers above do, and repeats TotalCount on each container.
        /// </summary>
        protected virtual LeadResponseTimeMetricContainer GetLeadResponseTimeMetricContainerFromDataReader(IDataReader reader)
        {
            return new LeadResponseTimeMetricContainer()
            {
                LeadId = GetInteger(reader, "intLeadID"),
                AccountId = GetInteger(reader, "intAccountId"),
                RepId = GetInteger(reader, "RepId"),
                FirstName = GetString(reader, "strCustomerFirstName"),
                LastName = GetString(reader, "strCustomerLastName"),
                LeadSource = GetString(reader, "strSourceName"),
                ResponseMinutes = GetInteger(reader, "ResponseTime"),
                TotalCount = GetInteger(reader, "TotalCount")
            };
        }
        protected virtual List<LeadResponseTimeMetricContainer> GetLeadResponseTimeMetricContainerCollectionFromDataReader(IDataReader reader)
        {
            var result = new List<LeadResponseTimeMetricContainer>();
            while (reader.Read())
            {
                result.Add(GetLeadResponseTimeMetricContainerFromDataReader(reader));
            }

            return result;
        }

        /// <summary>
        /// Maps one row to a generic MetricContainer usable with several query shapes: metricTypeId
        /// picks which columns fill the entity and value slots, while the id, account, lead,
        /// lead-source and timestamp fields are read for every id.
        /// </summary>
        protected virtual MetricContainer GetMetricContainerFromDataReader(int metricTypeId, IDataReader reader)
        {
            // Each local names the reader column for one metric slot; an empty name means the slot
            // is not read and the field gets its default. metricTypeName and metricTypeDesc hold
            // literal header text, not column names.
            var entityIdCol = "";
            var entityNameCol = "";
            var stringValCol = "";
            var intValCol = "";
            var doubleValCol = "";
            var boolValCol = "";
            var dateStartCol = "";
            var dateEndCol = "";
            var metricTypeName = "";
            var metricTypeDesc = "";

            // Only metricTypeId 0 assigns columns: EntityName reads PhoneTo and Value_Integer
            // reads CallDuration, while entityIdCol stays "" so EntityId is 0. Any other id leaves
            // every slot empty, so those fields fall to 0, "", false or DateTime.MinValue and the
            // header name and description stay blank.
            if (metricTypeId == 0)
            {
                entityIdCol = "";
                entityNameCol = "PhoneTo";
                intValCol = "CallDuration";
                metricTypeName = "Call Duration";
                metricTypeDesc = "The aggregated total of minutes of calls per phone number";
            }

            // Shared columns try two spellings: a numeric field takes the prefixed column when it
            // reads above 0, else the plain one, so a row with intAccountId NULL and AccountId 42
            // gets 0, fails the test and ends with 42. Text fields take the first non-empty one,
            // with AccountName checked before strNameOfPractice. LeadId uses GetLong to hold
            // values beyond Int32. Timestamp parts keep only positive values, so a missing, NULL
            // or negative Year, Month, Week, Day_Of_Month or Quarter_Of_Year becomes 0.
            return new MetricContainer()
            {
                // outer join may return null!

                Id = GetInteger(reader, "intID"),

                // header info
                MetricTypeId = metricTypeId,
                MetricTypeName = metricTypeName,
                MetricTypeDesc = metricTypeDesc,
                AccountId = (GetInteger(reader, "intAccountId") > 0 ? GetInteger(reader, "intAccountId") : GetInteger(reader, "AccountId")),
                AccountName = (string.IsNullOrEmpty(GetString(reader, "AccountName")) ? GetString(reader, "strNameOfPractice") : GetString(reader, "AccountName")),

                // FROM [Lead].[dbo].[tblLeads]
                LeadId = (GetLong(reader, "intLeadId") > 0 ? GetLong(reader, "intLeadId") : GetLong(reader, "LeadId")),  //-- Lead ID
                LeadFirstName = (string.IsNullOrEmpty(GetString(reader, "strCustomerFirstName")) ? GetString(reader, "FirstName") : GetString(reader, "strCustomerFirstName")),//-- First name
                LeadLastName = (string.IsNullOrEmpty(GetString(reader, "strCustomerLastName")) ? GetString(reader, "LastName") : GetString(reader, "strCustomerLastName")),//-- Last name

                // FROM [Lead].[dbo].[tblLeadSource]
                LeadSourceId = (GetInteger(reader, "intLeadSourceId") > 0 ? GetInteger(reader, "intLeadSourceId") : GetInteger(reader, "LeadSourceId")), //-- Lead source ID
                LeadSourceName = (string.IsNullOrEmpty(GetString(reader, "strLeadSourceName")) ? GetString(reader, "LeadSourceName") : GetString(reader, "strLeadSourceName")),

                // metric info
                EntityId = (string.IsNullOrEmpty(entityIdCol) ? 0 : GetInteger(reader, entityIdCol)),
                EntityName = (string.IsNullOrEmpty(entityNameCol) ? string.Empty : GetString(reader, entityNameCol)),

                Value_Integer = (string.IsNullOrEmpty(intValCol) ? 0 : GetInteger(reader, intValCol)),
                Value_Double = (string.IsNullOrEmpty(doubleValCol) ? 0 : GetDouble(reader, doubleValCol)),
                Value_Boolean = (string.IsNullOrEmpty(boolValCol) ? false : GetBoolean(reader, boolValCol)),
                Value_String = (string.IsNullOrEmpty(stringValCol) ? string.Empty : GetString(reader, stringValCol)),

                // timestamp info
                TimeStamp_StartDate = (string.IsNullOrEmpty(dateStartCol) ? DateTime.MinValue : GetDateTime(reader, dateStartCol)),
                TimeStamp_EndDate = (string.IsNullOrEmpty(dateEndCol) ? DateTime.MinValue : GetDateTime(reader, dateEndCol)),
                TimeStamp_Year = (GetInteger(reader, "Year") > 0 ? GetInteger(reader, "Year") : 0),
                TimeStamp_intMonth = (GetInteger(reader, "Month") > 0 ? GetInteger(reader, "Month") : 0),
                TimeStamp_MonthName = (string.IsNullOrEmpty(GetString(reader, "Month_Name")) ? string.Empty : GetString(reader, "Month_Name")),
                TimeStamp_intWeek = (GetInteger(reader, "Week") > 0 ? GetInteger(reader, "Week") : 0),
                TimeStamp_WeekName = (string.IsNullOrEmpty(GetString(reader, "Week_Name")) ? string.Empty : GetString(reader, "Week_Name")),
                TimeStamp_intMonthDay = (GetInteger(reader, "Day_Of_Month") > 0 ? GetInteger(reader, "Day_Of_Month") : 0),
                TimeStamp_intQuarter = (GetInteger(reader, "Quarter_Of_Year") > 0 ? GetInteger(reader, "Quarter_Of_Year") : 0)
            };

        }
        /// <summary>
        /// Passes the same metricTypeId for every row, so one call maps all rows with a single
        /// column layout.
        /// </summary>
        protected virtual List<MetricContainer> GetMetricContainerCollectionFromDataReader(int metricTypeId, IDataReader reader)
        {
            var result = new List<MetricContainer>();
            while (reader.Read())
            {
                result.Add(GetMetricContainerFromDataReader(metricTypeId, reader));
            }

            return result;
        }

        /// <summary>
        /// Key and Value are both read as strings, so numeric values arrive as their ToString text
        /// and a missing column gives "".
        /// </summary>
        protected virtual MetricKeyValueContainer GetMetricKeyValueContainerFromDataReader(int metricTypeId, IDataReader reader)
        {
            return new MetricKeyValueContainer()
            {
                Key = GetString(reader, "chrKey"),
                Value = GetString(reader, "chrValue")
            };
        }
        /// <summary>
        /// Collects one key/value pair per row, in reader order.
        /// </summary>
        protected virtual List<MetricKeyValueContainer> GetMetricKeyValueContainerCollectionFromDataReader(int metricTypeId, IDataReader reader)
        {
            var result = new List<MetricKeyValueContainer>();
            while (reader.Read())
            {
                result.Add(GetMetricKeyValueContainerFromDataReader(metricTypeId, reader));
            }

            return result;
        }
        #endregion

    }
}
