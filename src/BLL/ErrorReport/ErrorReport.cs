/*
 * Two-layer pass-through for error records. The public ErrorReportDal implements IErrorReportDal
 * by calling the internal static ErrorReport, which forwards each call to
 * SiteProvider.ErrorReport. Values pass through unchanged: dates, ordering and filter arrive as
 * strings and are not parsed or checked here. Nothing is cached.
 */
namespace PELVELIN.BLL.ErrorReport
{
    using System.Collections.Generic;
    using PELVELIN.DAL;

    public class ErrorReportDal : IErrorReportDal
    {
        public void addError(ErrorReportContainer errContainer)
        {
            ErrorReport.addError(errContainer);
        }
        /// <summary>
        /// Forwards all seven arguments in the same order, with pageSize before pageIndex.
        /// </summary>
        public List<ErrorReportContainer> GetAllError(string FromDate, string ToDate, int pageSize, int pageIndex, string orderby, string ordertype, string filterby)
        {
            return ErrorReport.GetAllError(FromDate, ToDate, pageSize, pageIndex, orderby, ordertype, filterby);
        }
        public ErrorReportContainer GetErrorById(int id)
        {
            return ErrorReport.GetErrorById(id);
        }
    }

    internal class ErrorReport : ErrorReportBase
    {
        public ErrorReport()
        {
        }

        public static void addError(ErrorReportContainer errContainer)
        {
            SiteProvider.ErrorReport.addError(errContainer);
        }

        public static List<ErrorReportContainer> GetAllError(string FromDate, string ToDate, int pageSize, int pageIndex, string orderby, string ordertype, string filterby)
        {
            return SiteProvider.ErrorReport.GetAllError(FromDate, ToDate, pageSize, pageIndex, orderby, ordertype, filterby);
        }

        public static ErrorReportContainer GetErrorById(int id)
        {
            return SiteProvider.ErrorReport.GetErrorById(id);
        }
    }
}
