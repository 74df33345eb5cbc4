/*
 * Declares the contract for storing error reports and reading them by id or as a sorted, filtered
 * page, plus severity and category enums.
 */
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.ErrorReport
{
    public interface IErrorReportDal
    {
        void addError(ErrorReportContainer errContainer);
         List<ErrorReportContainer> GetAllError(string FromDate, string ToDate, int pageSize, int pageIndex, string orderby, string ordertype, string filterby);
         ErrorReportContainer GetErrorById(int id);
    }
    /// <summary>
    /// Numbering starts at 1, so default(Severity), which is 0, matches no member.
    /// </summary>
    public enum Severity
    {
        Low =1,
        Medium =2,
        High =3
    }

    public enum category
    {
        Website = 1,
        Appointment_Confirmations = 2,
        Feedback = 3,
        Web_API = 4,
        HL7_Error = 5
    }

}
