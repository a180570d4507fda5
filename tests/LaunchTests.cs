using System;
using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.UI;
using Xunit;

namespace BudgetBox.Tests
{
    public class LaunchTests : AppTest
    {
        [Fact]
        public void NewDatabaseIsSeededOnceAndReadBackByTheNextLaunch()
        {
            for (int launch = 0; launch < 2; launch++)
            {
                if (launch == 1)
                {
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
                Assert.Same(personal, month.Account);

                var categories = new CategoryRepository(App.context).GetAllCategories();
                Assert.Equal(17, categories.Count);
                Assert.Equal("Varia", categories.Single(c => c.Standard).CategoryName);
                var recurrences = new RecurrenceRepository(App.context).GetAllRecurrences();
                Assert.Equal(new[] { "None", "Daily", "Weekly", "Monthly" }, recurrences.Select(r => r.RecurrenceName));
                Assert.Equal("None", recurrences.Single(r => r.Standard).RecurrenceName);
            }
        }
    }
}
