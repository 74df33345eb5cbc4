/*
 * Base for data-access classes: subclasses set connection, caching and file-path settings through
 * protected properties, run DbCommands through thin wrappers, and read result rows with lenient
 * per-column readers. Each reader indexes the IDataReader by column name inside a try/catch, so a
 * missing column, DBNull or unconvertible text yields a fixed default (empty string, 0, false,
 * DateTime.MinValue or null) instead of an exception.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web.Caching;
using System.Web;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Base DAL behavior shared by the data providers.
    /// </summary>
    public abstract class DataAdapter
    { 
        private string _connectionString = "";
        private bool _enableCaching = true;
        private int _cacheDuration = 0;
        private string _excelPath = "C:\\PELVELIN";

        #region Protected Properties
        protected string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        protected bool EnableCaching
        {
            get { return _enableCaching; }
            set { _enableCaching = value; }
        }

        protected int CacheDuration
        {
            get { return _cacheDuration; }
            set { _cacheDuration = value; }
        }

        protected string ExcelPath
        {
            get { return _excelPath; }
            set { _excelPath = value; }
        }

        /// <summary>
        /// Reads HttpContext.Current on each access, so it works only during an ASP.NET request;
        /// outside one this throws NullReferenceException.
        /// </summary>
        protected Cache Cache
        {
            get { return HttpContext.Current.Cache; }
        }
        #endregion

        #region Execute commands
        /// <summary>
        /// The caller must open the command's connection first and dispose any reader these
        /// wrappers return.
        /// </summary>
        protected int ExecuteNonQuery(DbCommand cmd)
        {
            return cmd.ExecuteNonQuery();
        }

        protected IDataReader ExecuteReader(DbCommand cmd)
        {
            return ExecuteReader(cmd, CommandBehavior.Default);
        }

        protected IDataReader ExecuteReader(DbCommand cmd, CommandBehavior behavior)
        {
            return cmd.ExecuteReader(behavior);
        }

        protected object ExecuteScalar(DbCommand cmd)
        {
            return cmd.ExecuteScalar();
        }
        #endregion

        #region DataReader null-safe parsing functions

        /// <summary>
        /// DBNull.ToString() is empty, so a NULL value and a missing column both return "".
        /// </summary>
        public string GetString(IDataReader reader, string columnName)
        {
            try
            {
                return reader[columnName].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Convert.ToDateTime throws on DBNull, so NULL gives ""; the "/" in the pattern becomes
        /// the current culture's date separator.
        /// </summary>
        public string GetStringDate(IDataReader reader, string columnName)
        {
            try
            {
                DateTime date = Convert.ToDateTime(reader[columnName]);
                return date.ToString("MM/dd/yyyy");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// "hh" with "tt" is a 12-hour clock, so 14:05 formats as "02:05 PM" under an English
        /// culture.
        /// </summary>
        public string GetStringTime(IDataReader reader, string columnName)
        {
            try
            {
                DateTime date = Convert.ToDateTime(reader[columnName]);
                return date.ToString("hh:mm tt");
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// NULL becomes "", which fails to parse, so NULL, a missing column, text such as "12.5" or
        /// a value beyond Int32 range all return 0.
        /// </summary>
        public int GetInteger(IDataReader reader, string columnName)
        {
            try
            {
                return Convert.ToInt32(reader[columnName].ToString());
            }
            catch
            {
                return 0;
            }
        }

        public long GetLong(IDataReader reader, string columnName)
        {
            try
            {
                return Convert.ToInt64(reader[columnName].ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Parsing follows the current culture's decimal separator; any failure returns 0.
        /// </summary>
        public double GetDouble(IDataReader reader, string columnName)
        {
            try
            {
                return Convert.ToDouble(reader[columnName].ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// A bit column's boolean prints as "True", and "1" also short-circuits; Convert.ToBoolean
        /// then accepts only "true" or "false", so "0", NULL or a missing column return false.
        /// </summary>
        public bool GetBoolean(IDataReader reader, string columnName)
        {
            try
            {
                if ((reader[columnName].ToString().Equals("1")) || (reader[columnName].ToString().Equals("True")))
                    return true;
                else
                    return Convert.ToBoolean(reader[columnName].ToString().ToLower());
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same parsing as GetBoolean, but every failure, including "0" and NULL, yields null.
        /// </summary>
        public bool? GetNullableBoolean(IDataReader reader, string columnName)
        {
            try
            {
                if ((reader[columnName].ToString().Equals("1")) || (reader[columnName].ToString().Equals("True")))
                    return true;
                else
                    return Convert.ToBoolean(reader[columnName].ToString().ToLower());
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// NULL becomes "", which fails to parse, so MinValue stands for a missing or unreadable
        /// date.
        /// </summary>
        public DateTime GetDateTime(IDataReader reader, string columnName)
        {
            try
            {
                return Convert.ToDateTime(reader[columnName].ToString().ToLower());
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        public DateTime? GetNullableDateTime(IDataReader reader, string columnName)
        {
            try
            {
                return Convert.ToDateTime(reader[columnName].ToString().ToLower());
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
