/*
 * Reads and writes account data in SQL Server for the AccountProvider contract. Nearly every
 * method follows one pattern: open a fresh SqlConnection from the inherited ConnectionString,
 * build a stored-procedure SqlCommand with named parameters, run it through the inherited
 * ExecuteReader or ExecuteNonQuery helper (a few call SqlCommand.ExecuteNonQuery directly), then
 * turn the result into containers with inherited Get...FromDataReader mappers. Results come back
 * in three shapes: mapped rows, output parameters read after execution, or an integer or flag
 * derived from them. The class declares no fields, so calls share no state and may run in any
 * order, and each using block closes its connection when the call ends. Failure handling differs
 * by method: some catch every exception and return 0, false or DateTime.MinValue, while others let
 * exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;
using System.Data.SqlClient;
using System.Data;

namespace PELVELIN.DAL.SqlClient
{
    /// <summary>
    /// Overrides the provider members with SQL Server stored-procedure calls. Each method names
    /// exactly one procedure, except MercuryHL7Integrate, which picks one of two, and
    /// FunnelByAccountId, which reuses FunnelRetrieve. Methods that test HasRows return a freshly
    /// constructed empty container when nothing matches. Methods that call Read without testing it
    /// expect the procedure to return at least one row.
    /// </summary>
    public class SqlAccountProvider : AccountProvider
    {
        #region RetrieveAccountById
        /// <summary>
        /// Loads one account by numeric id and maps the first row into an AccountContainer. The
        /// return value of Read is ignored and there is no HasRows test, so unlike
        /// RetrieveAccountByName this method has no empty-container fallback. The mapper always
        /// runs on whatever position the reader is left in.
        /// </summary>
        public override AccountContainer RetrieveAccountById(int accountId)
        {
            AccountContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_ByAccountId", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                // The reader is used only inside the using block. The row must be mapped before
                // the block ends, because leaving it disposes the connection the reader depends
                // on.
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion

        #region RetrieveAccountPreferenceScreenById
        /// <summary>
        /// Maps the first row of the account preference procedure into the screen-oriented
        /// container. RetrieveGeneralAccountPreferences calls the same procedure with a different
        /// mapper and a differently cased parameter name.
        /// </summary>
        public override AccountPreferenceScreenContainer RetrieveAccountPreferenceScreenById(int accountId)
        {
            AccountPreferenceScreenContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                // RetrieveGeneralAccountPreferences further down calls the same procedure name.
                // Any change to the procedure's columns affects both mappers.
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Preference_GET", con);
                cmd.Parameters.Add(new SqlParameter("@AccountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountPreferenceScreenContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion        

        #region RetrieveAccountMercuryById
         
        /// <summary>
        /// Returns the Mercury view of an account, which is the same shape MercuryAddOrUpdate
        /// writes. It follows the single-row pattern and does not check whether Read found a row.
        /// </summary>
        public override AccountMercuryContainer RetrieveAccountMercuryById(int accountId)
        {
            AccountMercuryContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_MercuryByAccountId", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountMercuryContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion

        #region RetrieveAccountByName
        /// <summary>
        /// Finds an account by its name. When the procedure returns no rows, the method returns the
        /// empty AccountContainer built on the first line, so callers get a non-null object either
        /// way.
        /// </summary>
        public override AccountContainer RetrieveAccountByName(string accountName)
        {
            AccountContainer container = new AccountContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_ByAccountName", con);
                cmd.Parameters.Add(new SqlParameter("@accountName", accountName));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                // The cast to SqlDataReader is needed because IDataReader has no HasRows property.
                // If the inherited helper ever returned a different reader type, the cast would
                // throw InvalidCastException.
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    datareader.Read();
                    container = GetAccountContainerFromDataReader(datareader);
                }
            }
            return container;
        }
        #endregion

        #region RetrieveAccountByInstallCode
        /// <summary>
        /// Resolves an account from an HL7 installation code through the integration-code check
        /// procedure. It uses the same HasRows guard and empty-container fallback as
        /// RetrieveAccountByName.
        /// </summary>
        public override AccountContainer RetrieveAccountByInstallCode(string installCode)
        {
            AccountContainer container = new AccountContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Check_IntegrationCode", con);
                cmd.Parameters.Add(new SqlParameter("@InstallationCode", installCode));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    datareader.Read();
                    container = GetAccountContainerFromDataReader(datareader);
                }
            }
            return container;
        }
        #endregion

        #region RetrieveAccountsByParentId
        /// <summary>
        /// Returns the child accounts of the given parent id. The inherited collection mapper
        /// receives the reader directly, without a Read call here, so that helper controls
        /// iteration and decides what an empty result produces.
        /// </summary>
        public override List<AccountContainer> RetrieveAccountsByParentId(int accountId)
        {
            List<AccountContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_ByParentAccountId", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                con.Open();
                _containerCollection = GetAccountContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }
        #endregion

        #region RetrieveAll
        /// <summary>
        /// Lists all accounts. filterByStatus is sent to the procedure as a boolean parameter, and
        /// which statuses it filters on is decided by the procedure, not by this code.
        /// </summary>
        public override List<AccountContainer> RetrieveAll(bool filterByStatus)
        {
            List<AccountContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_RetrieveAll", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@filterByStatus", filterByStatus));
                con.Open();
                _containerCollection = GetAccountContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }
        #endregion

        #region AccountsRetrieveByTextingStatus
        /// <summary>
        /// Takes no input and returns the accounts the texting-status procedure selects. The whole
        /// reader is mapped by the inherited collection helper.
        /// </summary>
        public override List<AccountContainer> AccountsRetrieveByTextingStatus()
        {
            List<AccountContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_RetrieveByTextingStatus", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                _containerCollection = GetAccountContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }
        #endregion

        #region SummaryAddOrUpdate
        /// <summary>
        /// Upserts an account summary and returns the intPhoneId value from the first returned row.
        /// The method returns 0 when no row comes back, when that value is not numeric, or when
        /// execution throws. Callers therefore cannot tell a failure from a zero id.
        /// </summary>
        public override int SummaryAddOrUpdate(AccountSummaryContainer cc)
        {
            int _result = 0;
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_AccountSummary_AddOrUpdate", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", cc.AccountId));
                cmd.Parameters.Add(new SqlParameter("@name", cc.Name));
                cmd.Parameters.Add(new SqlParameter("@address", cc.Address));
                cmd.Parameters.Add(new SqlParameter("@city", cc.City));
                cmd.Parameters.Add(new SqlParameter("@deletePassword", cc.DeletePassword));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", cc.EmrTypeId));
                cmd.Parameters.Add(new SqlParameter("@hl7InstallCode", cc.HL7InstallationCode));
                cmd.Parameters.Add(new SqlParameter("@hl7InstallFlag", cc.HL7InstallFlag));
                cmd.Parameters.Add(new SqlParameter("@phone", cc.Phone));
                cmd.Parameters.Add(new SqlParameter("@postalCode", cc.PostalCode));
                cmd.Parameters.Add(new SqlParameter("@prefDeletePassword", cc.Pref_DeletePasswordRequired));
                cmd.Parameters.Add(new SqlParameter("@prefHL7CreatePatient", cc.Pref_HL7CreatePatientAlways));
                cmd.Parameters.Add(new SqlParameter("@prefPhoneNumberManagement", cc.Pref_PhoneNumberManagement));
                cmd.Parameters.Add(new SqlParameter("@stateId", cc.StateId));
                cmd.Parameters.Add(new SqlParameter("@status", cc.Status));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                try
                {
                    // Only execution and conversion sit inside the try block. con.Open is outside
                    // it, so a connection failure propagates to the caller instead of becoming 0.
                    SqlDataReader _rdr = (SqlDataReader)ExecuteReader(cmd);
                    if (_rdr.HasRows)
                    {
                        _rdr.Read();
                        // The value passes through ToString before Convert.ToInt32. A stored 42
                        // becomes "42" and then 42. A DBNull becomes an empty string, which throws
                        // FormatException, and the catch then turns that into 0.
                        _result = Convert.ToInt32(_rdr["intPhoneId"].ToString());
                    }
                } catch (Exception) {
                    _result = 0;
                }
            } 
            return _result;
        }
        #endregion

        #region MercuryAddOrUpdate
        /// <summary>
        /// Writes the Mercury form of an account through SP_PELVELIN_AccountSummary_AddOrUpdate.
        /// This is a different procedure from the one SummaryAddOrUpdate uses. The method returns
        /// the integer the inherited ExecuteNonQuery helper reports, or 0 if anything throws.
        /// </summary>
        public override int MercuryAddOrUpdate(AccountMercuryContainer cc)
        {
            int _result = 0;
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountSummary_AddOrUpdate", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", cc.AccountId));
                cmd.Parameters.Add(new SqlParameter("@name", cc.Name));
                cmd.Parameters.Add(new SqlParameter("@doctorName", cc.DoctorName));
                cmd.Parameters.Add(new SqlParameter("@address", cc.Address));
                cmd.Parameters.Add(new SqlParameter("@city", cc.City));
                cmd.Parameters.Add(new SqlParameter("@postalCode", cc.PostalCode));
                cmd.Parameters.Add(new SqlParameter("@phone", cc.PhoneNumber));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", cc.EMRTypeId));
                cmd.Parameters.Add(new SqlParameter("@timeZoneId", cc.TimeZoneId));
                cmd.Parameters.Add(new SqlParameter("@website", cc.WebsiteUrl));
                cmd.Parameters.Add(new SqlParameter("@hl7InstallCode", cc.HL7AccessCode));
                // The boolean is converted explicitly, so the procedure receives the integer 1 or
                // 0 rather than a bit parameter.
                cmd.Parameters.Add(new SqlParameter("@hl7InstallFlag", cc.AllowHL7Install ? 1 : 0));
                cmd.Parameters.Add(new SqlParameter("@prefDeletePassword", cc.Pref_PasswordForDeletion));
                cmd.Parameters.Add(new SqlParameter("@prefHL7CreatePatient", cc.Pref_HL7CreateLeadsOnAllMessages));
                // This path always sends false for phone-number management, whatever the caller's
                // container holds. SummaryAddOrUpdate is the method that forwards a
                // caller-supplied value for it.
                cmd.Parameters.Add(new SqlParameter("@prefPhoneNumberManagement", false));
                cmd.Parameters.Add(new SqlParameter("@stateId", cc.StateId));
                cmd.Parameters.Add(new SqlParameter("@status", cc.Status));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                try
                {
                    // A returned 0 is ambiguous. It can mean the helper reported zero, or that an
                    // exception was swallowed by the catch below.
                    _result = ExecuteNonQuery(cmd);
                }
                catch (Exception) {
                    _result = 0;
                }
            }
            return _result;
        }
        #endregion

        #region AutoComplete
        /// <summary>
        /// Runs the custom account search. Each boolean switches one match field (name, user name,
        /// email, phone) or the inclusion of deleted accounts. The matching rows are mapped with
        /// the inherited collection helper.
        /// </summary>
        public override List<AccountContainer> AutoComplete(string term, bool checkName, bool userName, bool emailAddress,
                                                            bool phoneNumber, bool includeDeleted)
        {
            List<AccountContainer> _accounts;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountDetails_CustomQuery", con);
                cmd.CommandType = CommandType.StoredProcedure;

                int totalCount = 0;
                cmd.Parameters.Add(new SqlParameter("@term", term));
                // bool.ToString yields "True" or "False". The flags therefore reach the procedure
                // as those strings, not as bit values.
                cmd.Parameters.Add(new SqlParameter("@checkName", checkName.ToString()));
                cmd.Parameters.Add(new SqlParameter("@userName", userName.ToString()));
                cmd.Parameters.Add(new SqlParameter("@emailAddress", emailAddress.ToString()));
                cmd.Parameters.Add(new SqlParameter("@phoneNumber", phoneNumber.ToString()));
                cmd.Parameters.Add(new SqlParameter("@includeDeleted", includeDeleted.ToString()));
                // The output parameter is seeded with 0 and marked Output. SqlClient sends it to
                // the procedure and fills in its Value after execution.
                SqlParameter _totalCount = new SqlParameter("@totalCount", totalCount);
                _totalCount.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_totalCount);

                con.Open();
                _accounts = GetAccountContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _accounts;
        }
        #endregion

        #region MercuryHL7Integrate
        /// <summary>
        /// Turns HL7 integration on or off for an account. The return value is 0 only when an
        /// exception was caught; otherwise it is the helper's count with 0 lifted to 1. Example: a
        /// count of 3 returns 3, a count of 0 returns 1, and a thrown error returns 0.
        /// </summary>
        public override int MercuryHL7Integrate(int accountId, string installCode, int emrType, bool onOff)
        {
            int _result = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                string sp = "SP_PELVELIN_Update_HL7Integration";
                // The onOff flag picks the procedure. true keeps the update procedure, and false
                // switches to the disable procedure.
                if (!onOff)
                {
                    sp = "SP_PELVELIN_HL7Integration_Disable";
                }

                SqlCommand cmd = new SqlCommand(sp, con);
                cmd.CommandType = CommandType.StoredProcedure;
                // The two procedures take different parameter lists. Only enabling needs the
                // installation code and the EMR system type, while disabling needs just the
                // account id.
                if (onOff)
                {
                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                    cmd.Parameters.Add(new SqlParameter("@InstallationCode", installCode));
                    cmd.Parameters.Add(new SqlParameter("@HL7MRSSystemType", emrType));

                }
                else
                {
                    cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                }
                con.Open();
                try
                {
                    _result = ExecuteNonQuery(cmd);
                    // A zero count is still treated as success. This leaves 0 free to mean an
                    // exception, and callers rely on that to detect failure.
                    if (_result == 0)
                    {
                        _result = 1;
                    }
                }
                catch (Exception)
                {
                    _result = 0;
                }
            }
            return _result;
        }
        #endregion

        #region EdmEditorUpdate
        /// <summary>
        /// Saves an account's EDM editor credentials and enabled flag. It returns true only when
        /// the procedure returns a row whose Result column converts to a positive integer.
        /// </summary>
        public override bool EdmEditorUpdate(int accountId, string edmUserName, string edmMagicWord, bool isEnabled)
        {
            int _result = 0;
            using (SqlConnection con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_EdmEditorIntegrationUpdate", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@edmUserName", edmUserName));
                cmd.Parameters.Add(new SqlParameter("@edmMagicWord", edmMagicWord));
                cmd.Parameters.Add(new SqlParameter("@isEnabled", isEnabled));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                try
                {
                    SqlDataReader _rdr = (SqlDataReader)ExecuteReader(cmd);
                    if (_rdr.HasRows)
                    {
                        _rdr.Read();
                        // The column is read as a string and converted. A DBNull becomes an empty
                        // string, which throws, and the catch leaves the result at 0.
                        _result = Convert.ToInt32(_rdr["Result"].ToString());
                    }
                }
                catch (Exception)
                {
                    _result = 0;
                }
            }
            // Example: Result 1 gives true; Result 0, a negative value, no row at all, or any
            // caught exception gives false.
            return _result > 0;
        }
        #endregion

        #region RetrieveAccountPreferencesById
        /// <summary>
        /// Loads the account preferences container by account id. It expects a row, because Read is
        /// not checked before the mapper runs.
        /// </summary>
        public override AccountPreferencesContainer RetrieveAccountPreferencesById(int accountId)
        {
            AccountPreferencesContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountPreferences_GET", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountPreferencesContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion

        #region RetrieveAccountPreferencesByEdm
        /// <summary>
        /// Loads the same preferences container, keyed by EDM name instead of account id, and uses
        /// the same mapper as RetrieveAccountPreferencesById. It expects the procedure to return a
        /// row.
        /// </summary>
        public override AccountPreferencesContainer RetrieveAccountPreferencesByEdm(string edmName)
        {
            AccountPreferencesContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountPreferences_GetByEdm", con);
                cmd.Parameters.Add(new SqlParameter("@edmName", edmName));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountPreferencesContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion 

        #region RetrieveGeneralAccountPreferences
        /// <summary>
        /// Maps the general-preferences container from the same procedure
        /// RetrieveAccountPreferenceScreenById uses. The two methods differ only in the mapper
        /// applied and the casing of the parameter name.
        /// </summary>
        public override GeneralAccountPreferencesContainer RetrieveGeneralAccountPreferences(int accountId)
        {
            GeneralAccountPreferencesContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Preference_GET", con);
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountGeneralPreferencesContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion

        #region RetrieveAppointmentCommunicationPreferencesByAccount
        /// <summary>
        /// Loads appointment communication preferences for an account. When the procedure returns
        /// no rows, the method returns a new empty container.
        /// </summary>
        public override AppointmentCommunicationPreferencesContainer RetrieveAppointmentCommunicationPreferencesByAccount(int accountId)
        {
            AppointmentCommunicationPreferencesContainer container = new AppointmentCommunicationPreferencesContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AppointmentCommunicationPreferences_RetrieveByAccount", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    // The reader is handed to the mapper without a Read call here. Advancing it to
                    // the first row is left to GetAppointmentCommunicationPreferences.
                    container = GetAppointmentCommunicationPreferences(datareader);
                }
            }
            return container;
        }
        #endregion

        #region RetrieveFeedbackCountAvg
        /// <summary>
        /// Loads feedback count and average for an account. It returns a new empty container when
        /// the procedure returns no rows.
        /// </summary>
        public override AccountFeedbackContainer RetrieveFeedbackCountAvg(int accountId)
        {
            AccountFeedbackContainer container = new AccountFeedbackContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_FeedbackCountAvg", con);
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                // Read runs before the HasRows test. This is harmless for the test itself, because
                // HasRows reports whether the result set has rows regardless of where the reader
                // is positioned.
                datareader.Read();
                if (datareader.HasRows)
                {
                    container = GetFeedbackCountAvg(datareader);
                }
            }
            return container;
        }
        #endregion

        #region UpdateAccountDefaultNumber
        /// <summary>
        /// Sets the default and marketing SMS numbers for an account. It calls
        /// SqlCommand.ExecuteNonQuery directly rather than the inherited helper, and nothing is
        /// caught, so database errors reach the caller.
        /// </summary>
        public override void UpdateAccountDefaultNumber(int accountID, string SMSDefaultPhone, string SMSMarketingPhone)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_UpdateAccountDefaultNumber", con);
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountID));
                cmd.Parameters.Add(new SqlParameter("@SMSDefaultPhone", SMSDefaultPhone));
                cmd.Parameters.Add(new SqlParameter("@SMSMarketingPhone", SMSMarketingPhone));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region RetrieveAccountCommPreferencesById
        /// <summary>
        /// Loads communication preferences for an account. Like
        /// RetrieveAppointmentCommunicationPreferencesByAccount, it passes the reader unread to the
        /// mapper when rows exist and otherwise returns a new empty container.
        /// </summary>
        public override AccountCommPreferencesContainer RetrieveAccountCommPreferencesById(int accountId)
        {
            AccountCommPreferencesContainer container = new AccountCommPreferencesContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountPreferences_Communications_Get", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    container = GetAccountCommPreferences(datareader);
                }
            }
            return container;
        }
        #endregion

        #region AccountPreferencesUpdate
        public override bool AccountPreferencesUpdate(AccountPreferencesContainer container)
        {
            int _result = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountPreferences_Update", con);
                cmd.CommandType = CommandType.StoredProcedure;

                // The output parameter is added before the inputs. SqlClient passes
                // stored-procedure parameters by name, so their position in the collection does
                // not matter.
                SqlParameter _result1 = new SqlParameter("@result", SqlDbType.Int);
                _result1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_result1);

                //Add parameters
                cmd.Parameters.Add(new SqlParameter("@accountId", container.AccountId));
                // This flag is encoded as an integer rather than a bit: true is sent as 2 and
                // false as 1.
                cmd.Parameters.Add(new SqlParameter("@alwaysCreateLead", container.AlwaysCreateLead ? 2 : 1));
                cmd.Parameters.Add(new SqlParameter("@alwaysOverwriteData", container.AlwaysOverwriteData));
                cmd.Parameters.Add(new SqlParameter("@commApptCancelEmail", container.AppointmentCancelEmail));
                cmd.Parameters.Add(new SqlParameter("@commApptCancelSms", container.AppointmentCancelSms));
                cmd.Parameters.Add(new SqlParameter("@commApptConfirmEmail", container.AppointmentConfirmationEmail));
                cmd.Parameters.Add(new SqlParameter("@commApptConfirmSms", container.AppointmentConfirmationSms));
                cmd.Parameters.Add(new SqlParameter("@commApptFeedbackEmail", container.AppointmentFeedbackEmail));
                cmd.Parameters.Add(new SqlParameter("@commApptReminderEmail", container.AppointmentReminderEmail));
                cmd.Parameters.Add(new SqlParameter("@commApptReminderSms", container.AppointmentReminderSms));
                cmd.Parameters.Add(new SqlParameter("@commApptReschedEmail", container.AppointmentRescheduleEmail));
                cmd.Parameters.Add(new SqlParameter("@commApptReschedSms", container.AppointmentRescheduleSms));
                cmd.Parameters.Add(new SqlParameter("@commApptInitialEmail", container.AppointmentScheduleEmail));
                cmd.Parameters.Add(new SqlParameter("@commApptInitialSms", container.AppointmentScheduleSms));
                cmd.Parameters.Add(new SqlParameter("@cmpApptUpdateHourInterval", container.Campaign_ApptUpdate_HourInterval));
                cmd.Parameters.Add(new SqlParameter("@cmpNewLeadCheck_EMR", container.Campaign_EMR_NewLeadCheck));
                cmd.Parameters.Add(new SqlParameter("@cmpUpdateLead_EMR", container.Campaign_EMR_UpdateLeadCheck_HourInterval));
                cmd.Parameters.Add(new SqlParameter("@cmpNewLeadCheck_Manual", container.Campaign_Manual_NewLeadCheck));
                cmd.Parameters.Add(new SqlParameter("@cmpUpdateLeadCheck_Manual", container.Campaign_Manual_UpdateLeadCheck_HourInterval));
                cmd.Parameters.Add(new SqlParameter("@cmpNewApptCheck", container.Campaign_NewApptCheck));
                cmd.Parameters.Add(new SqlParameter("@cmpOkayToEmailAfterHours", container.Campaign_OkayToEmailAfterHours));
                cmd.Parameters.Add(new SqlParameter("@cmpOkayToEmailWeekends", container.Campaign_OkayToEmailWeekends));
                cmd.Parameters.Add(new SqlParameter("@cmpOkayToTextAfterHours", container.Campaign_OkayToTextAfterHours));
                cmd.Parameters.Add(new SqlParameter("@cmpOkayToTextWeekends", container.Campaign_OkayToTextWeekends));
                cmd.Parameters.Add(new SqlParameter("@cmpOkayToVoiceAfterHours", container.Campaign_OkayToVoiceAfterHours));
                cmd.Parameters.Add(new SqlParameter("@cmpOkayToVoiceWeekends", container.Campaign_OkayToVoiceWeekends));
                cmd.Parameters.Add(new SqlParameter("@cmpNewLeadCheck_Twilio", container.Campaign_Twilio_NewLeadCheck));
                cmd.Parameters.Add(new SqlParameter("@cmpNewLeadCheck_Web", container.Campaign_WebApi_NewLeadCheck));
                cmd.Parameters.Add(new SqlParameter("@cmpUpdateLeadCheck_Web", container.Campaign_WebApi_UpdateLeadCheck_HourInterval));
                cmd.Parameters.Add(new SqlParameter("@emailCampaignsON", container.EmailCampaigns));
                cmd.Parameters.Add(new SqlParameter("@alwaysIncludeOptOutLink", container.Emails_AlwaysIncludeOptOutLink));
                cmd.Parameters.Add(new SqlParameter("@emrTypeId", container.EMRType));
                cmd.Parameters.Add(new SqlParameter("@defaultPhone", container.FromPhone));
                cmd.Parameters.Add(new SqlParameter("@isMi7", container.IsMi7Integrated));
                cmd.Parameters.Add(new SqlParameter("@surgerySendApptCancels", container.SendAppointmentCancelationsForSurgeries));
                cmd.Parameters.Add(new SqlParameter("@surgerySendApptConfirms", container.SendAppointmentConfirmationsForSurgeries));
                cmd.Parameters.Add(new SqlParameter("@surgerySendApptInitials", container.SendAppointmentNotificationForSurgeries));
                cmd.Parameters.Add(new SqlParameter("@surgerySendApptResched", container.SendAppointmentReschedulesForSurgeries));
                cmd.Parameters.Add(new SqlParameter("@verifyRecipientOfTexts", container.VerifyRecipientOfTexts));
                cmd.Parameters.Add(new SqlParameter("@IsRescMgmt", container.AppointmentConfirmation_IncludeRescheduleOption));
                cmd.Parameters.Add(new SqlParameter("@edmEditorEnabled", container.EdmEditorEnabled));
                cmd.Parameters.Add(new SqlParameter("@isAutoDialer", container.AutoDialer));
                // The EDM user name and secret are added only when non-empty. With a null or empty
                // value the parameter is left out of the call entirely, rather than sent as an
                // empty value.
                if (!string.IsNullOrEmpty(container.EdmEditorUserName))
                {
                    cmd.Parameters.Add(new SqlParameter("@edmEditorUserName", container.EdmEditorUserName));
                }
                if (!string.IsNullOrEmpty(container.EdmEditorMagicWord))
                {
                    cmd.Parameters.Add(new SqlParameter("@edmEditorMagicWord", container.EdmEditorMagicWord));
                }

                con.Open();
                ExecuteNonQuery(cmd);
                // Unboxing with (int) requires the procedure to set @result. A DBNull value would
                // make this cast throw InvalidCastException.
                _result = (int)cmd.Parameters["@result"].Value;

            }
            return _result > 0;
        }
        #endregion

        #region GeneralAccountPreferencesUpdate
        public override int GeneralAccountPreferencesUpdate(GeneralAccountPreferencesContainer container)
        {
            int _result = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Preference_ADD_EDIT", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PreferenceID", container.PreferenceID));
                cmd.Parameters.Add(new SqlParameter("@AccountID", container.AccountId));
                // Time-of-day and weekend window values are passed exactly as the container holds
                // them. Their parameter types are inferred by SqlParameter from the runtime type
                // of each value.
                cmd.Parameters.Add(new SqlParameter("@dtOfficeSTtime", container.OfficeSTtime));
                cmd.Parameters.Add(new SqlParameter("@dtOfficeEndTime", container.OfficeEndTime));
                cmd.Parameters.Add(new SqlParameter("@dtAllowLateTime", container.AllowLateTime));
                cmd.Parameters.Add(new SqlParameter("@dtSaturdayFromTime", container.SaturdayFromTime));
                cmd.Parameters.Add(new SqlParameter("@dtSaturdayToTime", container.SaturdayToTime));
                cmd.Parameters.Add(new SqlParameter("@dtSundayFromTime", container.SundayFromTime));
                cmd.Parameters.Add(new SqlParameter("@dtSundayToTime", container.SundayToTime));
                cmd.Parameters.Add(new SqlParameter("@intNotifyTime", container.NotifyTime));
                cmd.Parameters.Add(new SqlParameter("@intNotifyTimeType", container.NotifyTimeType));
                cmd.Parameters.Add(new SqlParameter("@intWeekType", container.WeekType));
                cmd.Parameters.Add(new SqlParameter("@IsNotifyEmail", container.NotifyEmail));
                cmd.Parameters.Add(new SqlParameter("@IsNotifySMS", container.NotifySMS));
                cmd.Parameters.Add(new SqlParameter("@strMobileNo", container.MobileNo));
                cmd.Parameters.Add(new SqlParameter("@IsSpanishMail", container.SpanishMail));
                cmd.Parameters.Add(new SqlParameter("@IsSendPostConsult", container.SendPostConsult));
                cmd.Parameters.Add(new SqlParameter("@IsPasswordRequired", container.LeadPasswordRequired));
                cmd.Parameters.Add(new SqlParameter("@LeadPassword", container.LeadPassword));
                cmd.Parameters.Add(new SqlParameter("@IsPasswordSetupWizard", container.SetupWizardPasswordRequired));
                cmd.Parameters.Add(new SqlParameter("@SetupWizardPassword", container.SetupWizardPassword));
                cmd.Parameters.Add(new SqlParameter("@strNotifyMail", container.NotifyMail));
                cmd.Parameters.Add(new SqlParameter("@strSendMailSubject", container.SendMailSubject));
                cmd.Parameters.Add(new SqlParameter("@strSendMailBcc", container.SendMailBcc));
                cmd.Parameters.Add(new SqlParameter("@IsSurgeryMail", container.SurgeryMail));
                cmd.Parameters.Add(new SqlParameter("@IsRescMgmt", container.RescMgmt));
                cmd.Parameters.Add(new SqlParameter("@RequireConsent", container.RequireConsent));
                cmd.Parameters.Add(new SqlParameter("@EMRIntegrationsPassword", container.EMRIntegrationsPassword));
                cmd.Parameters.Add(new SqlParameter("@IsPasswordLeadExport", container.LeadExportPasswordRequired));
                cmd.Parameters.Add(new SqlParameter("@LeadExportPassword", container.LeadExportPassword));
                cmd.Parameters.Add(new SqlParameter("@IsPasswordStaffLocation", container.StaffLocationPasswordRequired));
                cmd.Parameters.Add(new SqlParameter("@StaffLocationPassword", container.StaffLocationPassword));
                cmd.Parameters.Add(new SqlParameter("@IsPasswordPatientComms", container.PatientCommsPasswordRequired));
                cmd.Parameters.Add(new SqlParameter("@PatientCommsPassword", container.PatientCommsPassword));
                //Output Parameters
                SqlParameter _result1 = new SqlParameter("@RetVal", SqlDbType.Int);
                _result1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_result1);
                
                con.Open();
                ExecuteNonQuery(cmd);
                // As in AccountPreferencesUpdate, the (int) cast expects the procedure to assign
                // @RetVal; a DBNull would throw.
                _result = (int)cmd.Parameters["@RetVal"].Value;
            }
            return _result;
        }
        #endregion

        #region UpdateAccountAllowHL7Install
        /// <summary>
        /// Switches the account's HL7-install permission on or off. It uses a direct
        /// SqlCommand.ExecuteNonQuery with no catch, so errors propagate to the caller.
        /// </summary>
        public override void UpdateAccountAllowHL7Install(int accountId, bool onOff)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_UpdateAllowHL7Integration", con);
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@onOff", onOff));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region UpdateAccountPrefUserConversionReport
        /// <summary>
        /// Toggles the user conversion report preference for an account. It uses the same direct,
        /// uncaught execution as the other on/off updates.
        /// </summary>
        public override void UpdateAccountPrefUserConversionReport(int accountId, bool onOff)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_UpdatePrefUserConversionReport", con);
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@onOff", onOff));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion  

        #region UpdateAccountPrefConsentRequired
        /// <summary>
        /// Toggles the consent-required preference for an account. It uses the same direct,
        /// uncaught execution pattern.
        /// </summary>
        public override void UpdateAccountPrefConsentRequired(int accountId, bool onOff)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_UpdatePrefConsentRequired", con);
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                cmd.Parameters.Add(new SqlParameter("@onOff", onOff));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion                

        #region UpdateAccountFreeMint
        /// <summary>
        /// Sends a minutes value for the account to the free-minutes procedure. Whether that value
        /// replaces or adds to the stored figure is decided by the procedure. Errors are not
        /// caught.
        /// </summary>
        public override void UpdateAccountFreeMint(int accountId, int minutes)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_UpdateFreeMinutes", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@minutes", minutes));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region RetrieveAccountLeads
        /// <summary>
        /// Returns one page of account leads and reports the total lead count through the out
        /// parameter. An empty page comes back as the empty list created on the first line, not
        /// null.
        /// </summary>
        public override List<AccountLeadItemContainer> RetrieveAccountLeads(int pageIndex, int pageSize, out int totalCount)
        {
            List<AccountLeadItemContainer> leads = new List<AccountLeadItemContainer>();
            using (var con = new SqlConnection(ConnectionString))
            {
                // The out parameter is assigned before any database work. Every normal return
                // therefore reports at least 0.
                totalCount = 0;
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLeadRetrieve", con);
                cmd.Parameters.Add(new SqlParameter("@pageIndex", pageIndex));
                cmd.Parameters.Add(new SqlParameter("@pageSize", pageSize));
                SqlParameter _totalCount = new SqlParameter("@totalCount", totalCount);
                _totalCount.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_totalCount);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    leads = GetAccountLeadItemContainerCollectionFromDataReader(datareader);
                }
                // Closing the reader first is required. SqlClient fills output parameter values
                // only after the reader has been closed, so reading them earlier would see no
                // value.
                datareader.Close();
                // The count is copied only when the procedure actually returned one. Otherwise
                // totalCount keeps the 0 set above.
                if (_totalCount.Value != null && _totalCount.Value != DBNull.Value)
                {
                    totalCount = Convert.ToInt32(_totalCount.Value);
                }
            }
            return leads;
        }
        #endregion

        #region RetrieveAccountLead
        /// <summary>
        /// Loads a single account lead by account id. It returns a new empty AccountLeadContainer
        /// when no row matches.
        /// </summary>
        public override AccountLeadContainer RetrieveAccountLead(int accountId)
        {
            AccountLeadContainer lead = new AccountLeadContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLeadRetrieveById", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    datareader.Read();
                    lead = GetAccountLeadContainerFromDataReader(datareader);
                }
            }
            return lead;
        }
        #endregion

        #region AccountLeadActivate
        public override bool AccountLeadActivate(int accountId, int newStatus, int userId)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLead_Activate", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@userId", userId));
                cmd.Parameters.Add(new SqlParameter("@newStatus", newStatus));
                SqlParameter _result = new SqlParameter("@result", SqlDbType.Int);
                _result.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_result);

                con.Open();
                ExecuteNonQuery(cmd);
                // Returning from inside the using block still disposes the connection. The (int)
                // cast requires the procedure to assign @result.
                var result = (int)cmd.Parameters["@result"].Value;
                return result > 0;
            }
        }
        #endregion

        #region AccountLeadSetStatus
        public override bool AccountLeadSetStatus(int accountId, int newStatus)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLead_UpdateStatus", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@newStatus", newStatus));
                SqlParameter _result = new SqlParameter("@result", SqlDbType.Int);
                _result.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_result);

                con.Open();
                ExecuteNonQuery(cmd);
                var result = (int)cmd.Parameters["@result"].Value;
                return result > 0;
            }
        }
        #endregion

        #region TwilioDetailsByAccountId
        /// <summary>
        /// Loads the Twilio details for an account by its numeric id. It returns a new empty
        /// container when the procedure returns no rows.
        /// </summary>
        public override AccountTwilioDetailsContainer TwilioDetailsByAccountId(int accountId)
        {
            AccountTwilioDetailsContainer container = new AccountTwilioDetailsContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_Account_Info_By_AcctId_GET", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    datareader.Read();
                    container = GetAccountTwilioDetailsContainerFromDataReader(datareader);
                }
            }
            return container;
        }
        #endregion

        #region TwilioDetailsByAccountId
        /// <summary>
        /// This overload keys the same lookup on the Twilio account SID string. It calls a separate
        /// procedure and uses the same mapper and empty-container fallback as the integer overload.
        /// </summary>
        public override AccountTwilioDetailsContainer TwilioDetailsByAccountId(string accountSid)
        {
            AccountTwilioDetailsContainer container = new AccountTwilioDetailsContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Twilio_Account_Info_By_AcctSid_GET", con);
                cmd.Parameters.Add(new SqlParameter("@accountSid", accountSid));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    datareader.Read();
                    container = GetAccountTwilioDetailsContainerFromDataReader(datareader);
                }
            }
            return container;
        }
        #endregion

        #region TimeZoneDetailsByAccountId
        /// <summary>
        /// Loads time zone details for an account. It expects a row, because the return value of
        /// Read is not checked.
        /// </summary>
        public override AccountTimeZoneDetailsContainer TimeZoneDetailsByAccountId(int accountId)
        {
            AccountTimeZoneDetailsContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_TimeZone_Info_Get", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountTimeZoneDetailsContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion

        #region FunnelByAccountId
        /// <summary>
        /// The account's whole funnel: FunnelRetrieve over the full SQL datetime range.
        /// </summary>
        public override FunnelContainer FunnelByAccountId(int accountId)
        {
            // The SqlDateTime bounds keep both dates inside the range a SQL datetime parameter
            // accepts. DateTime.MinValue lies below that range and could not be sent as a datetime
            // value.
            AccountFunnelContainer f = FunnelRetrieve(accountId, System.Data.SqlTypes.SqlDateTime.MinValue.Value, System.Data.SqlTypes.SqlDateTime.MaxValue.Value);
            // Only the account id and the six stage counts are copied into the simpler
            // FunnelContainer. Any other data on AccountFunnelContainer is dropped.
            return new FunnelContainer(f.AccountId, f.NewCount, f.FollowupCount, f.ScheduledCount, f.ConsultedCount, f.CompletedCount, f.NotQualifiedCount);
        }
        #endregion

        #region FunnelRetrieve
        /// <summary>
        /// Returns the account's lead-funnel counts for the start-to-end window. FunnelByAccountId
        /// calls this with the widest possible window. It expects the procedure to return a row.
        /// </summary>
        public override AccountFunnelContainer FunnelRetrieve(int accountId, DateTime start, DateTime end)
        {
            AccountFunnelContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountFunnel_Retrieve", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@start", start));
                cmd.Parameters.Add(new SqlParameter("@end", end));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountFunnelContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion

        #region CustomMessagesByAccountId
        /// <summary>
        /// Returns every custom message stored for an account. The inherited collection mapper
        /// handles the reader and decides the result when there are no rows.
        /// </summary>
        public override List<AccountCustomMessageContainer> CustomMessagesByAccountId(int accountId)
        {
            List<AccountCustomMessageContainer> list;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountCustomMessage_RetrieveByAccountId", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));

                con.Open();
                list = GetAccountCustomMessageContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return list;
        }
        #endregion

        #region CustomMesssageById
        /// <summary>
        /// Loads one custom message by its own id. It expects a row, because Read is not checked.
        /// </summary>
        public override AccountCustomMessageContainer CustomMesssageById(int id)
        {
            AccountCustomMessageContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountCustomMessage_RetrieveById", con);
                cmd.Parameters.Add(new SqlParameter("@id", id));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountCustomMessageContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion

        #region CustomMessageByDetails
        /// <summary>
        /// Chooses the single best custom message for an account, message type, location and
        /// doctor. The procedure supplies the candidates, and a rank score picks among them. A
        /// candidate replaces the current choice only if it reaches a higher rank, so on ties the
        /// earlier row wins. An exact match ends the search at once.
        /// </summary>
        public override AccountCustomMessageContainer CustomMessageByDetails(int accountId, int typeId, int locationId, int doctorId)
        {
            AccountCustomMessageContainer container = new AccountCustomMessageContainer();
            using (var con = new SqlConnection(ConnectionString))
            {

                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_CustomMessage_RetrieveByDetails", con);
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@typeId", typeId));
                cmd.Parameters.Add(new SqlParameter("@locationId", locationId));
                cmd.Parameters.Add(new SqlParameter("@doctorId", doctorId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                // When the procedure returns no candidates, the loop never runs and the empty
                // container created at the top is returned.
                var list = GetAccountCustomMessageContainerCollectionFromDataReader(datareader);

                if (list.Count > 0)
                {
                    // Ranks used, from best to worst: 6 is an exact location and doctor match, or
                    // a generic message when neither is asked for; 5 is a doctor-only message when
                    // no location is asked for; 4 is a location-only message when no doctor is
                    // asked for; 3 is a doctor-only message when both are asked for; 2 is a
                    // location-only message when both are asked for; 1 is a generic message when
                    // both are asked for.
                    int _rank = 0;
                    foreach (var item in list)
                    {
                        // Guard that stops the loop once the top rank has been reached. Both
                        // rank-6 branches below also break on their own.
                        if (_rank == 6)
                        {
                            break;
                        }
                        // When the caller asks for neither a location nor a doctor, the first
                        // generic message (location 0, doctor 0) wins outright.
                        if (locationId == 0 && item.LocationId == 0  && doctorId == 0  && item.DoctorId == 0 )
                        {
                            _rank = 6;
                            container = item;
                            break;
                        }
                        // Both ids requested and both matched exactly: this is the best possible
                        // answer, so the search stops.
                        if (locationId > 0 && item.LocationId > 0 && locationId == item.LocationId && 
                            doctorId > 0 && item.DoctorId > 0 && doctorId == item.DoctorId)
                        {
                            container = item;
                            _rank = 6;
                            break;
                        }
                        if (_rank < 5 && doctorId > 0 && doctorId == item.DoctorId && locationId == 0 && item.LocationId == 0)
                        {
                            // Rank 5 applies when only a doctor was requested (location 0) and
                            // this message targets that doctor with no location.
                            container = item;
                            _rank = 5;
                        } 
                        else if (_rank < 4 && locationId > 0 && locationId == item.LocationId && doctorId == 0 && item.DoctorId == 0) 
                        {
                            // Rank 4 applies when only a location was requested (doctor 0) and
                            // this message targets that location with no doctor.
                            container = item;
                            _rank = 4;
                        }
                        else if (_rank < 3 && doctorId > 0 && doctorId == item.DoctorId && locationId > 0 && item.LocationId == 0)
                        {
                            // Rank 3 applies when both were requested and this message targets the
                            // doctor with no location. Example: a request for location 7 and
                            // doctor 3 meeting a row with location 0 and doctor 3 lands here.
                            container = item;
                            _rank = 3;
                        }
                        else if (_rank < 2 && locationId > 0 && locationId == item.LocationId && doctorId > 0 && item.DoctorId == 0) 
                        {
                            // Rank 2 applies when both were requested and this message targets the
                            // location with no doctor, such as a row with location 7 and doctor 0
                            // for that same request.
                            container = item;
                            _rank = 2;
                        }
                        else if (_rank < 1 && locationId > 0 && item.LocationId == 0 && doctorId > 0 && item.DoctorId == 0) 
                        {
                            // Rank 1 applies when both were requested and this message is generic.
                            // Trace for location 7 and doctor 3 over rows (0,0), (7,0), (0,3): the
                            // ranks go 1, then 2, then 3, and the (0,3) message is returned.
                            container = item;
                            _rank = 1;
                        }
                        else if (_rank < 1 && item.LocationId == 0 && item.DoctorId == 0) {
                            // This catches a generic message that the rank-1 test skipped, for
                            // example when only one of location or doctor was requested. It
                            // records rank 2, so after this only candidates of rank 3 to 5, or an
                            // exact rank-6 match, can replace it.
                            container = item;
                            _rank = 2;
                        }
                    }
                }

            }
            return container;
        }
        #endregion

        #region CustomMessageAddEdit
        public override int CustomMessageAddEdit(AccountCustomMessageContainer customMessage)
        {
            int _result = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountCustomMessage_AddEdit", con);
                cmd.CommandType = CommandType.StoredProcedure;
                //Output param
                SqlParameter _result1 = new SqlParameter("@result", SqlDbType.Int);
                _result1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_result1);

                cmd.Parameters.Add(new SqlParameter("@id", customMessage.Id));
                cmd.Parameters.Add(new SqlParameter("@accountID", customMessage.AccountId));
                cmd.Parameters.Add(new SqlParameter("@typeId", customMessage.TypeId));
                cmd.Parameters.Add(new SqlParameter("@doctorId", customMessage.DoctorId));
                cmd.Parameters.Add(new SqlParameter("@locationId", customMessage.LocationId));
                cmd.Parameters.Add(new SqlParameter("@path", customMessage.EmailTemplatePath));
                cmd.Parameters.Add(new SqlParameter("@textMessage", customMessage.TextMessage));

                con.Open();
                ExecuteNonQuery(cmd);
                _result = (int)cmd.Parameters["@result"].Value;
            }
            return _result;
        }
        #endregion

        #region CustomMessageDelete
        public override bool CustomMessageDelete(int id)
        {
            int _result = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountCustomMessage_Delete", con);
                cmd.CommandType = CommandType.StoredProcedure;
                //Output param
                SqlParameter _result1 = new SqlParameter("@result", SqlDbType.Int);
                _result1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_result1);

                cmd.Parameters.Add(new SqlParameter("@id", id));

                con.Open();
                ExecuteNonQuery(cmd);
                _result = (int)cmd.Parameters["@result"].Value;
            }
            return _result > 0;
        }
        #endregion
        
        #region AutoComplete
        /// <summary>
        /// This lighter AutoComplete overload sends only the search term, to a different procedure.
        /// It maps rows into AccountAutoCompleteContainer instead of full AccountContainer objects.
        /// </summary>
        public override List<AccountAutoCompleteContainer> AutoComplete(string term)
        {
            List<AccountAutoCompleteContainer> accounts;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_AutoComplete", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@term", term));

                con.Open();
                accounts = GetAccountAutoCompleteContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return accounts;
        }
        #endregion
        
        #region RetrieveSPAMFilterList
        /// <summary>
        /// Returns the spam word list. When the procedure returns no rows, the result is a new
        /// empty list, never null.
        /// </summary>
        public override List<string> RetrieveSPAMFilterList()
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_SpamListRetrieve", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                var result = (SqlDataReader)ExecuteReader(cmd);
                if (result.HasRows)
                {
                    List<string> _result = new List<string>();
                    while (result.Read())
                    {
                        // Null or empty words returned by GetString are skipped. Blank database
                        // values therefore never enter the filter list.
                        var word = GetString(result, "strSpamWord");
                        if (!string.IsNullOrEmpty(word))
                        {
                            _result.Add(word);
                        }
                    }
                    return _result;
                }
                return new List<string>();
            }
        }
        #endregion

        #region IsOnHL7IgnoreList
        /// <summary>
        /// Returns true when the ignore-list procedure yields any row for the account and HL7 id.
        /// No column values are read, only whether rows exist.
        /// </summary>
        public override bool IsOnHL7IgnoreList(int accountId, string hl7Id)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_HL7_IsOnIgnoreList", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                cmd.Parameters.Add(new SqlParameter("@hl7Id", hl7Id));
                con.Open();
                var result = (SqlDataReader)ExecuteReader(cmd);
                return result.HasRows;
            }
        }
        #endregion

        #region RetrieveStateId
        /// <summary>
        /// Looks up a state id by state name through an output parameter. It returns 0 when the
        /// procedure returns no value or when anything inside the try throws.
        /// </summary>
        public override int RetrieveStateId(string stateName) 
        {
            int _stateId = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_States_GET_Id", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@state", stateName));
                //Output param
                SqlParameter _stateId1 = new SqlParameter("@stateId", _stateId);
                _stateId1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_stateId1);

                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                    // Convert.ToInt32 turns a null Value into 0 and throws on DBNull. The bare
                    // catch below turns that exception into the default 0 as well.
                    _stateId = Convert.ToInt32(cmd.Parameters["@StateId"].Value);
                }
                catch
                {

                }
            }
            return _stateId;
        }
        #endregion

        #region GetEMRTypeByAccountId
        public override int GetEMRTypeByAccountId(int accountId) 
        {
            int emrType = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_RetrieveEMRType", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@accountId", accountId));
                //Output param
                SqlParameter _emrType = new SqlParameter("@emrType", emrType);
                _emrType.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_emrType);

                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                    emrType = Convert.ToInt32(cmd.Parameters["@emrType"].Value);
                }
                catch
                {

                }
            }
            return emrType;
        }
        #endregion 

        #region TimeZoneRetrieveById
        /// <summary>
        /// Loads a time zone by its id. It returns a new empty TimeZoneDetailsContainer when no row
        /// matches.
        /// </summary>
        public override TimeZoneDetailsContainer TimeZoneRetrieveById(int timeZoneId)
        {
            TimeZoneDetailsContainer container = new TimeZoneDetailsContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TimeZone_ById", con);
                cmd.Parameters.Add(new SqlParameter("@timeZoneId", timeZoneId));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    datareader.Read();
                    container = GetTimeZoneDetailsContainerFromDataReader(datareader);
                }
            }
            return container;
        }
        #endregion

        #region TimeZoneRetrieveByAbbreviation
        /// <summary>
        /// Loads a time zone by its abbreviation. It uses the same mapper and empty-container
        /// fallback as TimeZoneRetrieveById.
        /// </summary>
        public override TimeZoneDetailsContainer TimeZoneRetrieveByAbbreviation(string abbreviation)
        {
            TimeZoneDetailsContainer container = new TimeZoneDetailsContainer();
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_TimeZone_ByAbbr", con);
                cmd.Parameters.Add(new SqlParameter("@abbr", abbreviation));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                SqlDataReader datareader = (SqlDataReader)ExecuteReader(cmd);
                if (datareader.HasRows)
                {
                    datareader.Read();
                    container = GetTimeZoneDetailsContainerFromDataReader(datareader);
                }
            }
            return container;
        }
        #endregion

        #region LegacySchedulerUp
        /// <summary>
        /// Calls the legacy scheduler post procedure, which takes no parameters. Any execution
        /// error is discarded, so callers get no signal of failure. Only a failure in con.Open,
        /// which sits outside the try, would propagate.
        /// </summary>
        public override void LegacySchedulerUp() 
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LegacyScheduler_Post", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }
        #endregion

        #region LegacySchedulerLastPoll
        /// <summary>
        /// Returns the time stored in the Result column of the first row. It returns
        /// DateTime.MinValue when there is no row or when reading or parsing fails.
        /// </summary>
        public override DateTime LegacySchedulerLastPoll()
        {
            DateTime _postTime = DateTime.MinValue;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_LegacyScheduler_LastPost", con);
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                try
                {
                    SqlDataReader _rdr = (SqlDataReader)ExecuteReader(cmd);
                    if (_rdr.HasRows)
                    {
                        _rdr.Read();                        
                        // The value goes through ToString and then Convert.ToDateTime, which
                        // parses with the current culture. A DBNull becomes an empty string, which
                        // throws FormatException, and the catch then yields DateTime.MinValue.
                        _postTime = Convert.ToDateTime(_rdr["Result"].ToString());
                    }
                }
                catch (Exception)
                {
                    _postTime = DateTime.MinValue;
                }
            }
            return _postTime;
        }
        #endregion

        #region UpdateLightBoxTemplate(PersistAccountLightBoxTemplate & UpdateLightBoxTemplateUserFlag)
        public override int PersistAccountLightBoxTemplate(int userId, AccountLightBoxTemplateContainer LightBoxContainer)
        {
            int _result = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLightBoxTemplate_AddEdit", con);
                cmd.Parameters.Add(new SqlParameter("@TemplateId", LightBoxContainer.TemplateId));
                cmd.Parameters.Add(new SqlParameter("@AccountID", LightBoxContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@TemplateName", LightBoxContainer.TemplateName));
                cmd.Parameters.Add(new SqlParameter("@TemplateBody", LightBoxContainer.TemplateBody));
                cmd.Parameters.Add(new SqlParameter("@IsActive", LightBoxContainer.IsActive));
                cmd.Parameters.Add(new SqlParameter("@CreatedUpdateBy", userId));
                cmd.Parameters.Add(new SqlParameter("@FeedbackturnedOff", LightBoxContainer.FeedbackturnedOff));
                cmd.Parameters.Add(new SqlParameter("@NoActiveCampaigns", LightBoxContainer.NoActiveCampaigns));
                cmd.Parameters.Add(new SqlParameter("@NoCallTrackingNumbers", LightBoxContainer.NoCallTrackingNumbers));
                cmd.Parameters.Add(new SqlParameter("@AllActiveAccounts", LightBoxContainer.AllActiveAccounts));
                cmd.CommandType = CommandType.StoredProcedure;
                SqlParameter _result1 = new SqlParameter("@result", SqlDbType.Int);
                _result1.Direction = ParameterDirection.Output;
                cmd.Parameters.Add(_result1);
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                    _result = (int)cmd.Parameters["@result"].Value;
                }
                catch (Exception)
                {
                    _result = 0;
                }
            }
            return _result;
        }

        /// <summary>
        /// Sends the update flag for the contact whose id is passed as userId. It returns 1 when
        /// execution completes and 0 when it throws. No value from the procedure is read.
        /// </summary>
        public override int UpdateLightBoxTemplateUserFlag(int userId, int updateFlag)
        {
            int _result = 0;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLightBoxTemplate_ContactFlagUpdate", con);
                cmd.Parameters.Add(new SqlParameter("@ContactID", userId));
                cmd.Parameters.Add(new SqlParameter("@UpdateFlag", updateFlag));
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                    _result = 1;
                }
                catch (Exception)
                {
                    _result = 0;
                }
            }
            return _result;
        }

        /// <summary>
        /// Lists lightbox templates for an account. It can be narrowed to one template, or by an
        /// active flag, when those arguments are positive.
        /// </summary>
        public override List<AccountLightBoxTemplateContainer> GetAccountLightBoxTemplate(int accountId, int templateId, int ActiveFlag = 0)
        {
            List<AccountLightBoxTemplateContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_AccountLightBoxTemplate_GET", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));
                // A templateId of 0 or less leaves the parameter out altogether. The procedure
                // then applies whatever default it declares.
                if (templateId > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@TemplateId", templateId));
                }

                // With the default ActiveFlag of 0, the active filter is not sent at all.
                if (ActiveFlag > 0)
                {
                    cmd.Parameters.Add(new SqlParameter("@ActiveFlag", ActiveFlag));
                }

                con.Open();
                _containerCollection = GetAccountLightBoxContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }        
        #endregion
        
        #region ReviewSetup
        /// <summary>
        /// Saves the first step of review setup: the feedback preference and account resources. As
        /// in every save in this region, all exceptions after con.Open are swallowed, so the caller
        /// cannot detect a failed save.
        /// </summary>
        public override void ReviewSetup1_Save(ReviewSetupContainer SetupContainer)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ReviewSetup1_Save", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", SetupContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@PrefFeedBack", SetupContainer.PrefFeedBack));
                cmd.Parameters.Add(new SqlParameter("@AccountResources", SetupContainer.AccountResources));
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Saves the review system settings for an account and the contact passed as the doctor id.
        /// This covers send rule, rating rule and type, feedback process, mail sender, custom URL,
        /// meta text and name overwrite. Errors are silently discarded.
        /// </summary>
        public override void ReviewSetup2_1_Save(ReviewSetupContainer SetupContainer)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ReviewSetup2_1_Save", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", SetupContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@ReviewSystemStatus", SetupContainer.ReviewSystemStatus));
                cmd.Parameters.Add(new SqlParameter("@SendRule", SetupContainer.SendRule));
                cmd.Parameters.Add(new SqlParameter("@RuleRating", SetupContainer.RuleRating));
                cmd.Parameters.Add(new SqlParameter("@FeedBackProcess", SetupContainer.FeedBackProcess));
                cmd.Parameters.Add(new SqlParameter("@IsPublic", SetupContainer.IsPublic));
                cmd.Parameters.Add(new SqlParameter("@CreateUpdateBy", SetupContainer.CreateUpdateBy));
                cmd.Parameters.Add(new SqlParameter("@DocotrID", SetupContainer.ContactID));
                cmd.Parameters.Add(new SqlParameter("@FeedbackMailFrom", SetupContainer.FeedbackMailFrom));
                cmd.Parameters.Add(new SqlParameter("@CustomUrl", SetupContainer.CustomUrl));
                cmd.Parameters.Add(new SqlParameter("@DisplayMail", SetupContainer.DisplayMail));
                cmd.Parameters.Add(new SqlParameter("@RatingType", SetupContainer.RatingType));
                cmd.Parameters.Add(new SqlParameter("@FeedbackTitle", SetupContainer.FeedbackTitle));
                cmd.Parameters.Add(new SqlParameter("@DescriptionMeta", SetupContainer.DescriptionMeta));
                cmd.Parameters.Add(new SqlParameter("@KeywordsMeta", SetupContainer.KeywordsMeta));
                cmd.Parameters.Add(new SqlParameter("@OverwriteName", SetupContainer.OverwriteName));
                cmd.Parameters.Add(new SqlParameter("@ActiveOverwriteName", SetupContainer.ActiveOverwriteName));
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Saves the review sites for an account or doctor. Site type and site order are passed
        /// exactly as the container holds them, so any encoding of multiple sites belongs to the
        /// caller and the procedure.
        /// </summary>
        public override void ReviewSetup2_23_Save(ReviewSetupContainer SetupContainer)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ReviewSetup2_23_Save", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", SetupContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@ReviewSites", SetupContainer.ReviewSites));
                cmd.Parameters.Add(new SqlParameter("@SiteType", SetupContainer.SiteType));
                cmd.Parameters.Add(new SqlParameter("@DocotrID", SetupContainer.ContactID));
                cmd.Parameters.Add(new SqlParameter("@reviewSiteOrder", SetupContainer.reviewSiteOrder));
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Saves the two review mail templates, the template type, the happy and unhappy overwrite
        /// flags, and the external and internal email active flags. Errors are swallowed.
        /// </summary>
        public override void ReviewSetup2_4_Save(ReviewSetupContainer SetupContainer)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ReviewSetup2_4_Save", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", SetupContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@MailTemplate1", SetupContainer.MailTemplate1));
                cmd.Parameters.Add(new SqlParameter("@MailTemplate2", SetupContainer.MailTemplate2));
                cmd.Parameters.Add(new SqlParameter("@CreateUpdateBy", SetupContainer.CreateUpdateBy));
                cmd.Parameters.Add(new SqlParameter("@DocotrID", SetupContainer.ContactID));
                cmd.Parameters.Add(new SqlParameter("@TemplateType", SetupContainer.TemplateType));
                cmd.Parameters.Add(new SqlParameter("@OverWriteHappy", SetupContainer.OverWriteHappy));
                cmd.Parameters.Add(new SqlParameter("@OverWriteUnHappy", SetupContainer.OverWriteUnHappy));
                cmd.Parameters.Add(new SqlParameter("@IsActiveExternalEmail", SetupContainer.IsActiveExternalEmail));
                cmd.Parameters.Add(new SqlParameter("@IsActiveInternalEmail", SetupContainer.IsActiveInternalEmail));
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Saves the feedback signature, contact-us URL and feedback URL for an account and doctor.
        /// Errors are swallowed.
        /// </summary>
        public override void ReviewSetup2_5_Save(ReviewSetupContainer SetupContainer)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ReviewSetup2_5_Save", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", SetupContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@FeedbackSignature", SetupContainer.FeedbackSignature));
                cmd.Parameters.Add(new SqlParameter("@ContactusURL", SetupContainer.ContactusURL));
                cmd.Parameters.Add(new SqlParameter("@CreateUpdateBy", SetupContainer.CreateUpdateBy));
                cmd.Parameters.Add(new SqlParameter("@DocotrID", SetupContainer.ContactID));
                cmd.Parameters.Add(new SqlParameter("@FeedbackURL", SetupContainer.FeedbackURL));
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Saves day preferences together with the procedure, appointment-type, day and month
        /// preference strings. Those strings are forwarded unchanged, so their format is agreed
        /// between caller and procedure. Errors are swallowed.
        /// </summary>
        public override void ReviewSetup2_6_Save(ReviewSetupContainer SetupContainer)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ReviewSetup2_6_Save", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", SetupContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@DocotrID", SetupContainer.ContactID));
                cmd.Parameters.Add(new SqlParameter("@DaysPref", SetupContainer.DaysPref));
                cmd.Parameters.Add(new SqlParameter("@CreateUpdateBy", SetupContainer.CreateUpdateBy));
                cmd.Parameters.Add(new SqlParameter("@procString", SetupContainer.procString));
                cmd.Parameters.Add(new SqlParameter("@apptTypeString", SetupContainer.apptTypeString));
                cmd.Parameters.Add(new SqlParameter("@apptDaysString", SetupContainer.apptDaysString));
                cmd.Parameters.Add(new SqlParameter("@apptMonthsString", SetupContainer.apptMonthsString));
                cmd.Parameters.Add(new SqlParameter("@TextDaysPref", SetupContainer.TextDaysPref));
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Saves the review text message and whether it is active, for an account and doctor.
        /// Errors are swallowed.
        /// </summary>
        public override void ReviewSetup2_7_Save(ReviewSetupContainer SetupContainer)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ReviewSetup2_7_Save", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", SetupContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@DocotrID", SetupContainer.ContactID));
                cmd.Parameters.Add(new SqlParameter("@TextMessage", SetupContainer.TextMessage));
                cmd.Parameters.Add(new SqlParameter("@TextMessageActive", SetupContainer.TextMessageActive));
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Reads back the first review setup step for an account. It expects the procedure to
        /// return a row.
        /// </summary>
        public override ReviewSetupContainer ReviewSetup1_Get(int AccountId)
        {
            ReviewSetupContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_ReviewSetup1_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", AccountId));
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetReviewSetup1ContainerFromDataReader(datareader);
            }
            return container;
        }

        /// <summary>
        /// Loads the account-level feedback rule into a ReviewSetupContainer. The single-row read
        /// is not checked before mapping.
        /// </summary>
        public override ReviewSetupContainer Account_FeedbackRule_Get(int AccountId)
        {
            ReviewSetupContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_FeedbackRule_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", AccountId));
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetAccountFeedbackRuleContainerFromDataReader(datareader);
            }
            return container;
        }

        /// <summary>
        /// Lists the account's doctors together with their feedback rules, one ReviewSetupContainer
        /// per row, through the inherited collection mapper.
        /// </summary>
        public override List<ReviewSetupContainer> Doctor_FeedbackRule_Get(int AccountId)
        {
            List<ReviewSetupContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Doctors_GET", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", AccountId));
                con.Open();
                _containerCollection = GetDoctorFeedbackRuleContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Loads the feedback-rule details of one contact within an account. It expects a row.
        /// </summary>
        public override ReviewSetupContainer Contact_FeedbackRule_Get(int AccountId, int ContacttId)
        {
            ReviewSetupContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Contact_Details_GET", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", AccountId));
                cmd.Parameters.Add(new SqlParameter("@intContactID", ContacttId));
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetContactFeedbackRuleContainerFromDataReader(datareader);
            }
            return container;
        }

        /// <summary>
        /// Returns the review URL data for an entity id and review type. It expects a row, because
        /// Read is not checked.
        /// </summary>
        public override ReviewsUrlContainer Reviews_Url_Get(int EntityID, int ReviewType)
        {
            ReviewsUrlContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_GET_Reviews_Url", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@EntityID", EntityID));
                cmd.Parameters.Add(new SqlParameter("@ReviewType", ReviewType));
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetReviewUrlContainerFromDataReader(datareader);
            }
            return container;
        }
        /// <summary>
        /// Lists the account-level review sites of the given site type.
        /// </summary>
        public override List<AccountReviewSiteContainer> Account_Reviews_Site_Get(int AccountID, int SiteType)
        {
            List<AccountReviewSiteContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_ReviewSite_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intAccountID", AccountID));
                cmd.Parameters.Add(new SqlParameter("@SiteType", SiteType));
                con.Open();
                _containerCollection = GetAccountReviewSiteContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists the review sites of the given type for a single contact. Only the contact id is
        /// sent, with no account id.
        /// </summary>
        public override List<DoctorReviewSiteContainer> Doctor_Reviews_Site_Get(int ContactID, int SiteType)
        {
            List<DoctorReviewSiteContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Doctor_ReviewSite_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@intContactID", ContactID));
                cmd.Parameters.Add(new SqlParameter("@SiteType", SiteType));
                con.Open();
                _containerCollection = GetDoctorReviewSiteContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists the account's feedback procedure-day preferences.
        /// </summary>
        public override List<ReviewProcDayPrefContainer> Account_ProcDayPref_Get(int AccountID)
        {
            List<ReviewProcDayPrefContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_FeedbackProcDayPref_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", AccountID));
                con.Open();
                _containerCollection = GetAccountProcDayPrefContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists procedure-day preferences for one contact within an account.
        /// </summary>
        public override List<ReviewProcDayPrefContainer> Doctor_ProcDayPref_Get(int AccountID, int ContactID)
        {
            List<ReviewProcDayPrefContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_ContactProcDayPref_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", AccountID));
                cmd.Parameters.Add(new SqlParameter("@ContactID", ContactID));
                con.Open();
                _containerCollection = GetDoctorProcDayPrefContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists the account's appointment-type feedback preferences. This procedure and the
        /// related ones below use the SP_Account_ prefix without the PELVELIN segment, which
        /// matters when searching the database for them.
        /// </summary>
        public override List<ReviewApptTypePrefContainer> Account_ApptTypePref_Get(int AccountID)
        {
            List<ReviewApptTypePrefContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_Account_FeedbackApptTypePref_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", AccountID));
                con.Open();
                _containerCollection = GetAccountApptTypePrefContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists appointment-type preferences for a contact. Only the contact id is passed.
        /// </summary>
        public override List<ReviewApptTypePrefContainer> Doctor_ApptTypePref_Get(int ContactID)
        {
            List<ReviewApptTypePrefContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_Account_ContactApptTypePref_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ContactID", ContactID));
                con.Open();
                _containerCollection = GetDoctorApptTypePrefContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists the account's appointment-type day preferences.
        /// </summary>
        public override List<ReviewApptTypeDaysPrefContainer> Account_ApptTypeDaysPref_Get(int AccountID)
        {
            List<ReviewApptTypeDaysPrefContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_Account_FeedbackApptTypeDaysPref_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", AccountID));
                con.Open();
                _containerCollection = GetAccountApptTypeDaysPrefContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists appointment-type day preferences for a contact.
        /// </summary>
        public override List<ReviewApptTypeDaysPrefContainer> Doctor_ApptTypeDaysPref_Get(int ContactID)
        {
            List<ReviewApptTypeDaysPrefContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_Account_ContactApptTypeDaysPref_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ContactID", ContactID));
                con.Open();
                _containerCollection = GetDoctorApptTypeDaysPrefContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists the account's appointment-type month preferences.
        /// </summary>
        public override List<ReviewApptTypeMonthsPrefContainer> Account_ApptTypeMonthsPref_Get(int AccountID)
        {
            List<ReviewApptTypeMonthsPrefContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_Account_FeedbackApptTypeMonthsPref_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", AccountID));
                con.Open();
                _containerCollection = GetAccountApptTypeMonthsPrefContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }

        /// <summary>
        /// Lists appointment-type month preferences for a contact.
        /// </summary>
        public override List<ReviewApptTypeMonthsPrefContainer> Doctor_ApptTypeMonthsPref_Get(int ContactID)
        {
            List<ReviewApptTypeMonthsPrefContainer> _containerCollection;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_Account_ContactApptTypeMonthsPref_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ContactID", ContactID));
                con.Open();
                _containerCollection = GetDoctorApptTypeMonthsPrefContainerCollectionFromDataReader(ExecuteReader(cmd));
            }
            return _containerCollection;
        }
        #endregion

        #region ApptNotificationTemplate
        /// <summary>
        /// Saves an account's appointment notification template and its active flag. Execution
        /// errors are swallowed, so a failed save is not reported.
        /// </summary>
        public override void ApptNotificationTemplate_Update(ApptNotificationTemplateContainer TemplateContainer)
        {
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Info_ApptNotificationTemplate_Update", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", TemplateContainer.AccountID));
                cmd.Parameters.Add(new SqlParameter("@ApptNotificationTemplate", TemplateContainer.ApptNotificationTemplate));
                cmd.Parameters.Add(new SqlParameter("@ApptNotificationTemplateActive", TemplateContainer.Active));                
                con.Open();
                try
                {
                    ExecuteNonQuery(cmd);
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Reads back the appointment notification template for an account. It expects the
        /// procedure to return a row.
        /// </summary>
        public override ApptNotificationTemplateContainer ApptNotificationTemplate_Get(int AccountId)
        {
            ApptNotificationTemplateContainer container;
            using (var con = new SqlConnection(ConnectionString))
            {
                SqlCommand cmd = new SqlCommand("SP_PELVELIN_Account_Info_ApptNotificationTemplate_Get", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AccountID", AccountId));
                con.Open();
                IDataReader datareader = ExecuteReader(cmd);
                datareader.Read();
                container = GetApptNotificationTemplateContainerFromDataReader(datareader);
            }
            return container;
        }
        #endregion
    }
}
