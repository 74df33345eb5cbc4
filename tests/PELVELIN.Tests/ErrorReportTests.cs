/*
 * Exercises the error report DAL: adding and rewriting errors, reading one by id, and the paged,
 * sorted, date-bounded list from GetAllError. The calls here pass GetAllError a from date, a to
 * date, a page size, a page index, a sort column, a direction and a search text, in that order.
 * Errors are not kept per account, so every test tags its messages with a token built from
 * Db.NewId and searches by that token. This keeps other tests' rows out of its results. The Add
 * helper returns the full tagged message, so assertions can compare lists of messages directly.
 */
using System;
using System.Linq;
using PELVELIN.BLL.ErrorReport;
using PELVELIN.DAL;
using Xunit;

namespace PELVELIN.Tests
{
    public class ErrorReportTests
    {
        static readonly ErrorReportDal Errors = new ErrorReportDal();

        // Errors aren't kept per account, so each test's messages carry a token of its own to filter by.
        static string Add(int accountId, string token, string message, Severity severity, category category = category.Website, int leadId = 0)
        {
            // The enums are stored as their int values, and leadId stays 0 for errors with no
            // lead.
            Errors.addError(new ErrorReportContainer
            {
                AccountId = accountId, LeadId = leadId, categoryId = (int)category, Severity = (int)severity, ErrorMessage = message + " " + token
            });
            return message + " " + token;
        }

        [Fact]
        public void AddedErrorsAreListedAndReadByIdWithThePracticeName()
        {
            // A real Account row supplies the practice name that both the list and the by-id read
            // are expected to join in.
            int accountId = Db.Insert("INSERT INTO Account (strNameOfPractice) VALUES (@name)", ("@name", "Harbor Eye Care"));
            string token = "tok" + Db.NewId();
            string timeout = Add(accountId, token, "HL7 feed timed out", Severity.High, category.HL7_Error, 4242);
            string missing = Add(accountId, token, "Page not found", Severity.Low);

            // Sorted by id ascending, the errors come back in the order they were added, and every
            // row carries the total match count, 2.
            var all = Errors.GetAllError("", "", 10, 0, "id", "asc", token);

            Assert.Equal(new[] { timeout, missing }, all.Select(e => e.ErrorMessage));
            Assert.All(all, e => Assert.Equal((accountId, "Harbor Eye Care", 2), (e.AccountId, e.PracticeName, e.TotalRecord)));
            var stored = Errors.GetErrorById(all[0].Id);
            Assert.Equal(((int)category.HL7_Error, 4242, (int)Severity.High, timeout, "Harbor Eye Care"),
                (stored.categoryId, stored.LeadId, stored.Severity, stored.ErrorMessage, stored.PracticeName));
            // The timestamp is set when the error is stored, so it is compared to now within five
            // minutes rather than exactly.
            Assert.True(Math.Abs((stored.Timestamp - DateTime.Now).TotalMinutes) < 5);
        }

        [Fact]
        public void AnErrorWithAnIdIsRewrittenAndAnUnknownIdIsEmpty()
        {
            string token = "tok" + Db.NewId();
            Add(Db.NewId(), token, "Draft", Severity.Low);
            // addError returns nothing, so the new error's id is found through its token.
            int id = Errors.GetAllError("", "", 10, 0, "id", "asc", token).Single().Id;

            int accountId = Db.NewId();
            // A container with an existing Id rewrites that error. The new account has no Account
            // row, so its practice name reads back empty.
            Errors.addError(new ErrorReportContainer { Id = id, AccountId = accountId, Severity = (int)Severity.Medium, ErrorMessage = "Final " + token });

            var stored = Errors.GetErrorById(id);
            Assert.Equal((id, accountId, (int)Severity.Medium, "Final " + token), (stored.Id, stored.AccountId, stored.Severity, stored.ErrorMessage));
            Assert.Equal("", stored.PracticeName);
            var none = Errors.GetErrorById(Db.NewId());
            // An unknown id yields an empty container: Id 0 and a null message.
            Assert.Equal((0, null), (none.Id, none.ErrorMessage));
        }

        [Fact]
        public void PagesAreSortedByTheNamedColumnAndCarryTheTotal()
        {
            string token = "tok" + Db.NewId();
            int accountId = Db.NewId();
            string b = Add(accountId, token, "b", Severity.Medium);
            string c = Add(accountId, token, "c", Severity.Low);
            string a = Add(accountId, token, "a", Severity.High);

            // Page size 2 at index 0 and then 1, over three rows. By Severity descending, High (a)
            // and Medium (b) fill the first page and Low (c) the second.
            var page0 = Errors.GetAllError("", "", 2, 0, "Severity", "desc", token);
            var page1 = Errors.GetAllError("", "", 2, 1, "Severity", "desc", token);
            var byMessage = Errors.GetAllError("", "", 10, 0, "ErrorMessage", "asc", token);
            // Index 5 lies past the last page and gives an empty list.
            var past = Errors.GetAllError("", "", 2, 5, "id", "asc", token);

            Assert.Equal(new[] { a, b }, page0.Select(e => e.ErrorMessage));
            Assert.Equal(new[] { c }, page1.Select(e => e.ErrorMessage));
            Assert.All(page0.Concat(page1), e => Assert.Equal(3, e.TotalRecord));
            Assert.Equal(new[] { a, b, c }, byMessage.Select(e => e.ErrorMessage));
            Assert.Empty(past);
            // Adding one character to the token matches no message.
            Assert.Empty(Errors.GetAllError("", "", 10, 0, "id", "asc", token + "x"));
        }

        [Fact]
        public void DatesBoundTheListWholeDaysAndAnEmptyDateIsNoBound()
        {
            string token = "tok" + Db.NewId();
            string logged = Add(Db.NewId(), token, "Logged today", Severity.Low);
            // Both date formats are accepted, and a bound covers its whole day, so from and to
            // both set to today include the row logged earlier today.
            DateTime today = DateTime.Today;

            Assert.Equal(logged, Errors.GetAllError(today.ToString("MM/dd/yyyy"), today.ToString("MM/dd/yyyy"), 10, 0, "id", "asc", token).Single().ErrorMessage);
            Assert.Single(Errors.GetAllError(today.ToString("yyyy-MM-dd"), "", 10, 0, "id", "asc", token));
            Assert.Single(Errors.GetAllError("", today.ToString("yyyy-MM-dd"), 10, 0, "id", "asc", token));
            // A from date of tomorrow or a to date of yesterday excludes the row, and an empty
            // string leaves that side unbounded.
            Assert.Empty(Errors.GetAllError(today.AddDays(1).ToString("yyyy-MM-dd"), "", 10, 0, "id", "asc", token));
            Assert.Empty(Errors.GetAllError("", today.AddDays(-1).ToString("MM/dd/yyyy"), 10, 0, "id", "asc", token));
        }
    }
}
