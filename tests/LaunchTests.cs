/*
 * Checks what constructing App does to the database. The seed data must be present and must
 * survive a further launch without being duplicated. Each launch must also add dated copies of due
 * recurring transactions exactly once. Both tests read everything back through repositories over
 * App.context.
 */
using System;
using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.UI;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using Xunit;

namespace BudgetBox.Tests
{
    public class LaunchTests : TransactionPage
    {
        [Fact]
        public void NewDatabaseIsSeededOnceAndReadBackByTheNextLaunch()
        {
            for (int launch = 0; launch < 2; launch++)
            {
                if (launch == 1)
                {
                    // Only the second pass constructs another App, and every Single below fails if
                    // that launch seeds a second copy.
                    new App();
                }
                var accounts = new AccountRepository(App.context).GetAllAccounts();
                var personal = Assert.Single(accounts);
                Assert.Equal("Personal", personal.AccountName);
                Assert.True(personal.Standard);

                var goal = Assert.Single(new GoalRepository(App.context).GetAllGoals(personal));
                Assert.Equal("None", goal.GoalName);
                Assert.True(goal.Standard);
                var month = Assert.Single(new MonthBudgetRepository(App.context).GetAllMonthBudgets(personal));
                Assert.Equal(MonthKey(DateTime.Now), month.Month);
                Assert.Equal(month.Month, BudgetBox.Main.Util.GetCurrentMonthString());
                // The month budget must hold the very Account instance the account repository
                // returned, not an equal copy.
                Assert.Same(personal, month.Account);

                var categories = new CategoryRepository(App.context).GetAllCategories();
                Assert.Equal(17, categories.Count);
                Assert.Equal("Varia", categories.Single(c => c.Standard).CategoryName);
                var recurrences = new RecurrenceRepository(App.context).GetAllRecurrences();
                Assert.Equal(new[] { "None", "Daily", "Weekly", "Monthly" }, recurrences.Select(r => r.RecurrenceName));
                Assert.Equal("None", recurrences.Single(r => r.Standard).RecurrenceName);
            }
        }

        [Fact]
        public void LaunchInsertsEachDueRecurringCopyOnceOnItsOwnDate()
        {
            // Half a day past the third daily step, a fourth would lie in the future, so three
            // copies are due. Weekly from 15 days back gets two, and monthly from a day beyond two
            // months back gets two.
            DateTime daily = DateTime.Now.AddDays(-3.5);
            DateTime weekly = DateTime.Now.AddDays(-15);
            DateTime monthly = DateTime.Now.AddMonths(-2).AddDays(-1);
            Transaction dailyTransaction = Add(1, "Food", daily, "Daily");
            Add(10, "Car", weekly, "Weekly");
            Add(100, "Loan", monthly, "Monthly");

            new App();
            new App();

            // Three months are read because copies can fall up to two months back. Copies carry
            // the standard recurrence, which filters out the originals, and the amounts 1, 10 and
            // 100 key each series.
            var dates = new TransactionRepostiory(App.context).GetAllTransactionsForMonth(MonthKey(DateTime.Now), Common.GetStandardAccount())
                .Concat(new TransactionRepostiory(App.context).GetAllTransactionsForMonth(MonthKey(DateTime.Now.AddMonths(-1)), Common.GetStandardAccount()))
                .Concat(new TransactionRepostiory(App.context).GetAllTransactionsForMonth(MonthKey(DateTime.Now.AddMonths(-2)), Common.GetStandardAccount()))
                .Where(t => t.Recurrence.Standard)
                .GroupBy(t => t.Amount).ToDictionary(g => g.Key, g => g.Select(t => t.Date).OrderBy(d => d).ToList());
            Assert.Equal(new[] { daily.AddDays(1), daily.AddDays(2), daily.AddDays(3) }, dates[1]);
            Assert.Equal(new[] { weekly.AddDays(7), weekly.AddDays(14) }, dates[10]);
            // Expected dates step one month at a time. From January 31 the second lands on March
            // 28 or 29, where AddMonths(2) would give March 31.
            Assert.Equal(new[] { monthly.AddMonths(1), monthly.AddMonths(1).AddMonths(1) }, dates[100]);
            // The next launch resumes from the last copy, not from the moment of this one.
            Transaction original = new TransactionRepostiory(App.context).GetTransactionByID(dailyTransaction.TransactionID);
            Assert.Equal(daily.AddDays(3), original.HandledRecurrenceUntilDate);
        }
    }
}
