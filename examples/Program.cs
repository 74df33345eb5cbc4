// The start: adds a practice and its rep, schedules two reminders for the rep through
// PELVELIN.BLL.Job, then prints the rep's future reminders and the pending ones as the database holds them.
using System;
using System.Collections.Generic;
using PELVELIN.BLL.Account;
using PELVELIN.BLL.Job;
using PELVELIN.BLL.Member;
using PELVELIN.DAL;

class Program
{
    static void Main(string[] args)
    {
        // Account.AddOrUpdate returns the id that keys the rest of the run: the rep, both
        // reminders and the reminder query.
        int accountId = Account.AddOrUpdate(new AccountSummary { Name = "Lakeside Dermatology", Status = (int)AccountStatus.Live });
        int repId = Member.InsertMember(accountId, (int)MemberTypes.Rep, "Ana", "Ruiz", "Ana Ruiz", $"ana.{accountId}@example.com",
            "hashed-password", "salt", "Rep").MemberId;
        Console.WriteLine($"practice {accountId}, rep {repId}");

        // Each pair is an hour offset and a message: reminders two hours and 26 hours from now,
        // the second over a day ahead.
        foreach (var (hours, message) in new[] { (2, "Call back about the consultation"), (26, "Confirm tomorrow's appointment") })
        {
            int jobId = Job.Insert(new JobContainer
            {
                AccountId = accountId,
                RepId = repId,
                Message = message,
                TypeId = (int)JobTypes.Reminder,
                NotificationTypeId = (int)NotificationTypes.Email,
                TimeStamp = DateTime.Now.AddHours(hours)
            });
            Console.WriteLine($"scheduled reminder {jobId}: {message}");
        }

        // The count comes back through the out parameter and is printed before the list.
        List<JobContainer> future = Job.RetrieveFutureReminders(repId, accountId, false, 0, 10, out int total);
        Console.WriteLine($"future reminders of rep {repId}: {total}");
        Print(future);
        Console.WriteLine("pending reminders:");
        // Called with no rep or account, so its list is not narrowed by the ids created above.
        Print(Job.RetrievePending());
    }

    static void Print(List<JobContainer> jobs)
    {
        foreach (JobContainer job in jobs)
        {
            // HH is the 24-hour clock, so 2:30 PM prints as 14:30.
            Console.WriteLine($"  #{job.Id} {job.AccountName} ({job.RepFirstName} {job.RepLastName}) at {job.TimeStamp:yyyy-MM-dd HH:mm}: {job.Message}");
        }
    }
}
