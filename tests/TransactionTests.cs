/*
 * Saves, edits and deletes transactions through the page helpers and reads back the category-month
 * and month totals, goal savings and scheduled reminders they must keep in step. After each edit
 * the totals show whether the amount left its old category, month, type or goal as well as
 * reaching the new one. The later tests cover reminder timing and the overview's month paging.
 */
using System;
using System.Globalization;
using System.Linq;
using BudgetBox.Main;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI;
using BudgetBox.Mobile.UI.ViewModels;
using Microsoft.Phone.Scheduler;
using Xunit;

namespace BudgetBox.Tests
{
    public class TransactionTests : TransactionPage
    {
        /// <summary>
        /// Read once for the whole class, so every date a test builds from it refers to the same
        /// moment.
        /// </summary>
        private static readonly DateTime Today = DateTime.Now;

        /// <summary>
        /// Month totals equal the category totals only where that category is the month's only one
        /// with amounts, which holds at every call.
        /// </summary>
        private static void AssertTotals(decimal expense, decimal income, string category, DateTime date)
        {
            Assert.Equal(expense, CategoryMonth(category, date).Expense);
            Assert.Equal(income, CategoryMonth(category, date).Income);
            Assert.Equal(expense, Month(date).Expense);
            Assert.Equal(income, Month(date).Income);
        }

        [Fact]
        public void AddEditAndDeleteKeepBudgetsAndGoalSavings()
        {
            Transaction first = Add(30, "Food", Today);
            Transaction second = Add(20, "Food", Today);
            AssertTotals(50, 0, "Food", Today);
            // Both transactions fall to the standard goal, whose savings total their amounts, 50.
            Assert.Equal(50, Common.GetStandardGoal().Savings);

            Edit(first, page => page.Amount = 45);
            // The edit replaces the old amount: 45 plus 20 gives 65, not 95.
            AssertTotals(65, 0, "Food", Today);
            Assert.Equal(65, Common.GetStandardGoal().Savings);

            // The page's delete, here through the constructor that takes the repositories.
            NewTransactionViewModel viewModel = new NewTransactionViewModel(new TransactionRepostiory(App.context),
                new CategoryMonthBudgetRepository(App.context), new MonthBudgetRepository(App.context));
            viewModel.LoadTransactionCommand.Execute(second.TransactionID);
            viewModel.DeleteTransactionViewCommand.Execute(Extract(viewModel));
            AssertTotals(45, 0, "Food", Today);
            Assert.Equal(45, Common.GetStandardGoal().Savings);
            Assert.Null(new TransactionRepostiory(App.context).GetTransactionByID(second.TransactionID));
            Assert.Equal("/Views/TransactionsOverview.xaml", Navigations.Last());
        }

        [Fact]
        public void EditOfTheTypeMovesTheAmountAlsoToAnotherCategoryAndMonth()
        {
            DateTime lastMonth = Today.AddMonths(-1);
            Add(30, "Food", Today);
            Transaction second = Add(20, "Food", Today);

            Edit(second, page => { page.TransactionType = (int)BudgetBox.Main.Enum.TransactionType.Income; page.Amount = 25; });
            // Switching to income takes the 20 out of expenses and books the new 25 as income.
            AssertTotals(30, 25, "Food", Today);

            Edit(second, page => { page.TransactionType = (int)BudgetBox.Main.Enum.TransactionType.Expense; page.Category = Category("Car"); page.Date = lastMonth; });
            // Type, category and month change at once, so the 25 leaves Food this month entirely
            // and appears as a Car expense last month.
            AssertTotals(30, 0, "Food", Today);
            AssertTotals(25, 0, "Car", lastMonth);

            Edit(second, page => { page.TransactionType = (int)BudgetBox.Main.Enum.TransactionType.Income; page.Category = Category("Food"); page.Date = Today; });
            AssertTotals(30, 25, "Food", Today);
            // The Car row for last month must still exist, now at zero, since CategoryMonth's
            // Single has to find it.
            AssertTotals(0, 0, "Car", lastMonth);
        }

        [Fact]
        public void TransactionCountsInItsMonthWhateverThePhonesCalendar()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The Thai culture uses the Buddhist calendar, whose year is 543 above the Gregorian
            // one. The transaction must still count in Today's month as read under the usual
            // culture.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                Add(30, "Food", Today);
            }
            finally
            {
                // Restored in finally, so a failing Add cannot leave the culture changed for other
                // tests.
                CultureInfo.CurrentCulture = culture;
            }

            AssertTotals(30, 0, "Food", Today);
        }

        [Fact]
        public void EditToAnotherCategoryMovesTheAmount()
        {
            Add(30, "Food", Today);
            Transaction second = Add(20, "Food", Today);

            Edit(second, page => page.Category = Category("Car"));

            Assert.Equal(30, CategoryMonth("Food", Today).Expense);
            Assert.Equal(20, CategoryMonth("Car", Today).Expense);
            // The month total stays 50, because the 20 moves between categories without being
            // counted twice.
            Assert.Equal(50, Month(Today).Expense);
        }

        [Fact]
        public void EditToAnotherMonthMovesTheAmount()
        {
            DateTime lastMonth = Today.AddMonths(-1);
            Add(30, "Food", Today);
            Transaction second = Add(20, "Food", Today);

            Edit(second, page => page.Date = lastMonth);

            AssertTotals(30, 0, "Food", Today);
            AssertTotals(20, 0, "Food", lastMonth);
        }

        [Fact]
        public void EditToAnotherGoalMovesTheSavings()
        {
            Goal holiday = new Goal { GoalName = "Holiday", Amount = 500 };
            // Holiday is saved first so it can be picked, and its Savings is later read from this
            // same instance.
            new GoalsViewModel().SaveGoalCommand.Execute(holiday);
            Add(30, "Food", Today);
            Transaction second = Add(20, "Food", Today);

            Edit(second, page => page.Goal = holiday);

            Assert.Equal(30, Common.GetStandardGoal().Savings);
            Assert.Equal(20, holiday.Savings);
            Assert.Equal(50, Month(Today).Expense);
        }

        [Fact]
        public void EditUnderAnotherStandardAccountKeepsTheSavingsInItsGoalList()
        {
            Transaction transaction = Add(30, "Food", Today);
            // A second account is saved as Standard, and Extract stamps whichever account is
            // standard when the edit runs.
            new NewAccountViewModel().SaveAccountCommand.Execute(new Account { AccountName = "Business", Standard = true });

            Edit(transaction, page => page.Amount = 40);

            Assert.Equal(40, new GoalRepository(App.context).GetAllGoals(Common.GetStandardAccount()).Sum(g => g.Savings));
        }

        [Fact]
        public void RemindersAreScheduledWithTheirOwnIntervalAndRemoved()
        {
            Transaction transaction = Add(30, "Food", Today, occurrence: ReminderOccuranceEnum.Weekly);
            string reference = transaction.ReminderReference.ToString();
            // The reminder is scheduled under the transaction's reference GUID as its name.
            Assert.Equal(RecurrenceInterval.Weekly, ((Reminder)ScheduledActionService.Find(reference)).RecurrenceType);

            // Each occurrence picked on the page is paired with the interval the scheduled
            // reminder must carry, and Once maps to no recurrence.
            var intervals = new[]
            {
                Tuple.Create(ReminderOccuranceEnum.Once, RecurrenceInterval.None),
                Tuple.Create(ReminderOccuranceEnum.Daily, RecurrenceInterval.Daily),
                Tuple.Create(ReminderOccuranceEnum.Weekly, RecurrenceInterval.Weekly),
                Tuple.Create(ReminderOccuranceEnum.Monthly, RecurrenceInterval.Monthly),
                Tuple.Create(ReminderOccuranceEnum.Yearly, RecurrenceInterval.Yearly)
            };
            foreach (var pair in intervals)
            {
                Edit(transaction, page => page.ReminderExtended.ReminderOccurance = pair.Item1);
                Assert.Equal(pair.Item2, ((Reminder)ScheduledActionService.Find(reference)).RecurrenceType);
                // Reopening the page must show the stored occurrence, so the choice persists with
                // the transaction.
                Assert.Equal(pair.Item1, Open(transaction.TransactionID).ReminderExtended.ReminderOccurance);
            }

            Edit(transaction, page => page.ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.None);
            Assert.Null(ScheduledActionService.Find(reference));

            // The reminder picker's Done gives a new reminder under the same name.
            Reminder picked = new Reminder(reference) { BeginTime = Today.AddHours(1), ExpirationTime = Today.AddDays(1) };
            Edit(transaction, page => page.ReminderExtended = new ReminderExtended { Reminder = picked, ReminderOccurance = ReminderOccuranceEnum.Once });
            Assert.NotNull(ScheduledActionService.Find(reference));
            NewTransactionViewModel viewModel = Open(transaction.TransactionID);
            // Deleting the transaction also removes its reminder and returns the budget totals to
            // zero.
            viewModel.DeleteTransactionViewCommand.Execute(Extract(viewModel));
            Assert.Null(ScheduledActionService.Find(reference));
            AssertTotals(0, 0, "Food", Today);
        }

        [Fact]
        public void OpensFromItsReminderReferenceWithOrWithoutAScheduledReminder()
        {
            Transaction transaction = Add(30, "Food", Today, occurrence: ReminderOccuranceEnum.Once);
            string reference = transaction.ReminderReference.ToString();

            // The first pass opens with the reminder scheduled and the second after it has been
            // deleted. The view model must then rebuild a reminder under the same name, with
            // occurrence None.
            for (int pass = 0; pass < 2; pass++)
            {
                NewTransactionViewModel viewModel = new NewTransactionViewModel();
                viewModel.LoadTransactionCommandByReminderReference.Execute(reference);
                // Each pass reads the amount the previous one saved: 30 from Add, then 31.
                Assert.Equal(30 + pass, viewModel.Amount);
                Assert.Equal(reference, viewModel.ReminderExtended.Reminder.Name);
                Assert.Equal(pass == 0 ? ReminderOccuranceEnum.Once : ReminderOccuranceEnum.None, viewModel.ReminderExtended.ReminderOccurance);

                viewModel.Amount = 31 + pass;
                viewModel.UpdateTransactionCommand.Execute(Extract(viewModel));
                // The month expense equals the new amount, so an update replaces the old amount
                // rather than adding to it.
                Assert.Equal(31 + pass, Month(Today).Expense);
                // The reminder rang and is gone; the page opens from its link all the same.
                new ReminderRepository().Delete(reference);
            }
        }

        [Fact]
        public void ReminderWhoseBeginTimeHasPassedIsScheduledAMinuteLater()
        {
            Reminder reminder = new Reminder(Guid.NewGuid().ToString())
            {
                BeginTime = DateTime.Now.AddMinutes(-5),
                ExpirationTime = DateTime.Now.AddDays(1)
            };

            new ReminderRepository().Save(reminder);

            DateTime begin = ScheduledActionService.Find(reminder.Name).BeginTime;
            // The lower bound allows up to 30 seconds between the save and this check. The upper
            // bound holds because the time is read after the save.
            Assert.InRange(begin, DateTime.Now.AddSeconds(30), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void OverviewListsTheMonthAndTheTransactionsWithReminderOrRecurrence()
        {
            Transaction now = Add(30, "Food", Today, occurrence: ReminderOccuranceEnum.Once);
            Transaction earlier = Add(20, "Car", Today.AddMonths(-1), recurrence: "Weekly");
            TransactionsOverviewViewModel overview = new TransactionsOverviewViewModel();

            overview.LoadCurrentMonthCommand.Execute(null);
            overview.GetAllTransactionsCommand.Execute(null);
            // Assert.Same needs the lists to hold the very objects that Add returned.
            Assert.Same(now, Assert.Single(overview.TransactionsList));
            Assert.Same(now, Assert.Single(overview.TransactionsWithReminderList));
            // The recurrence list is not limited to the shown month, since last month's weekly
            // transaction appears here.
            Assert.Same(earlier, Assert.Single(overview.TransactionsWithRecurrenceList));

            overview.LoadPreviousMonthCommand.Execute(null);
            overview.GetAllTransactionsCommand.Execute(null);
            Assert.Same(earlier, Assert.Single(overview.TransactionsList));

            overview.LoadNextMonthCommand.Execute(null);
            overview.LoadNextMonthCommand.Execute(null);
            overview.GetAllTransactionsCommand.Execute(null);
            Assert.Empty(overview.TransactionsList);
            // Two steps forward from last month reach next month, whose month budget exists though
            // no transaction lies in it.
            Assert.Equal(MonthKey(Today.AddMonths(1)), overview.MonthBudget.Month);
        }
    }
}
