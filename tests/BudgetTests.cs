/*
 * Checks MainViewModel and the chart and report view models against stored transactions: the main
 * screen's month and category budgets, the budget meter's text, fill and colour in each band,
 * month stepping across a year end on four screens, and spending per category in charts and
 * reports. Transactions come from the base class's Add, Open and Extract helpers. Budgets are set
 * the way the screens' ok buttons set them, by changing a bound value and then calling the
 * matching update.
 */
using System;
using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI.ViewModels;
using BudgetBox.Mobile.UI.ViewModels.Reports;
using Xunit;

namespace BudgetBox.Tests
{
    public class BudgetTests : TransactionPage
    {
        [Fact]
        public void MainScreenShowsTheMonthAndSetsItsBudgets()
        {
            Add(30, "Food", DateTime.Now);
            MainViewModel main = new MainViewModel();
            main.LoadCurrentMonth();

            // MainView's budget ok button.
            main.MonthBudget.Budget = 200;
            main.UpdateMonthBudget();
            main.LoadCurrentMonth();

            Assert.Equal("Personal", main.StandardAccount);
            Assert.Equal(DateTime.Now.ToString("MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture), main.MonthBudget.Description);
            Assert.Equal(200, Month(DateTime.Now).Budget);
            // With 30 spent on Food, 200 − 30 = 170 remains and 30 / 200 = 15 %; the meter fill is
            // 410 × 15 % = 61.5, expected as 62.
            Assert.Equal(170, main.BudgetRemaining);
            Assert.Equal("15 %", main.Percentage);
            Assert.Equal(62, main.PercentageFill);
            Assert.Equal("DarkGreen", main.PercentageColor);

            // A category row's ok button.
            CategoryMonthBudget food = Assert.Single(main.CategoryListForCurrentMonth);
            food.Budget = 60;
            main.UpdateCategoryMonthBudget(food);
            food = Assert.Single(main.CategoryListForCurrentMonth);
            Assert.Equal(60, food.Budget);
            // Food's own bar: 30 of 60 is 50 %, and a fill of 200 puts the full category bar at
            // 400.
            Assert.Equal(50, food.CategoryPercentage);
            Assert.Equal(200, food.CategoryPercentageFill);

            main.LoadPreviousMonth();
            Assert.Equal(MonthKey(DateTime.Now.AddMonths(-1)), main.MonthBudget.Month);
            // The previous month has no spending and no category budget, so it lists no rows;
            // stepping forward again returns to the stored Food budget of 60.
            Assert.Empty(main.CategoryListForCurrentMonth);
            main.LoadNextMonth();
            Assert.Equal(60, Assert.Single(main.CategoryListForCurrentMonth).Budget);
        }

        /// <summary>
        /// Bands by share of budget spent: below 80 % green, 80 % orange, 90 % red, exactly 100 %
        /// green again, and over 100 % red with the fill held at 410. A zero budget gives text
        /// only, a fill of 0 and no colour. The fill is 410 × share, so 75 % gives 307.5, expected
        /// as 308.
        /// </summary>
        [Theory]
        [InlineData(0, 10, "No budget specified.", 0, null)]
        [InlineData(100, 50, "50 %", 205, "DarkGreen")]
        [InlineData(100, 75, "75 %", 308, "DarkGreen")]
        [InlineData(100, 80, "80 %", 328, "DarkOrange")]
        [InlineData(100, 90, "90 %", 369, "DarkRed")]
        [InlineData(100, 100, "100 %", 410, "DarkGreen")]
        [InlineData(100, 120, "Budget exceeded!", 410, "DarkRed")]
        public void BudgetMeterBands(int budget, int expense, string text, int fill, string colour)
        {
            MainViewModel main = new MainViewModel();
            main.MonthBudget = new MonthBudget { Budget = budget, Expense = expense, Month = "202612" };

            main.CalculatePercentageForBudgetmeter();

            Assert.Equal(text, main.Percentage);
            Assert.Equal(fill, main.PercentageFill);
            Assert.Equal(colour, main.PercentageColor);
            if (budget > 0)
            {
                CategoryMonthBudget row = new CategoryMonthBudget { Budget = budget, Expense = expense };
                // A category row uses the same bands, except that spending exactly its budget is
                // red: 100 of 100 gives DarkRed on the row but DarkGreen on the meter.
                Assert.Equal(colour == "DarkRed" || expense == budget ? "DarkRed" : colour, row.CategoryMonthBudgetColorFill);
            }
        }

        [Fact]
        public void EveryScreenStepsMonthsAcrossTheYearEnd()
        {
            MainViewModel main = new MainViewModel();
            TransactionsOverviewViewModel overview = new TransactionsOverviewViewModel();
            ChartsViewModel charts = new ChartsViewModel();
            ReportsViewModel reports = new ReportsViewModel();
            // Each tuple holds one screen's month setter, previous step, next step and month
            // getter, so the single walk below runs on all four screens.
            var screens = new[]
            {
                Tuple.Create<Action<MonthBudget>, Action, Action, Func<string>>(m => main.MonthBudget = m, main.LoadPreviousMonth, main.LoadNextMonth, () => main.MonthBudget.Month),
                Tuple.Create<Action<MonthBudget>, Action, Action, Func<string>>(m => overview.MonthBudget = m, overview.LoadPreviousMonth, overview.LoadNextMonth, () => overview.MonthBudget.Month),
                Tuple.Create<Action<MonthBudget>, Action, Action, Func<string>>(m => charts.MonthBudget = m, charts.LoadPreviousMonth, charts.LoadNextMonth, () => charts.MonthBudget.Month),
                Tuple.Create<Action<MonthBudget>, Action, Action, Func<string>>(m => reports.MonthBudget = m, reports.LoadPreviousMonth, reports.LoadNextMonth, () => reports.MonthBudget.Month)
            };
            foreach (var screen in screens)
            {
                // From 202612, one step forward must give 202701, three steps back 202610, then
                // one more back 202609 and one forward 202610 again.
                screen.Item1(new MonthBudget { Month = "202612" });
                screen.Item3();
                Assert.Equal("202701", screen.Item4());
                screen.Item2();
                screen.Item2();
                screen.Item2();
                Assert.Equal("202610", screen.Item4());
                screen.Item2();
                Assert.Equal("202609", screen.Item4());
                screen.Item3();
                Assert.Equal("202610", screen.Item4());
            }
        }

        [Fact]
        public void ChartsAndReportsShowTheMonthsSpendingPerCategory()
        {
            Add(30, "Food", DateTime.Now);
            Add(20, "Car", DateTime.Now);
            Add(5, "Food", DateTime.Now.AddMonths(-1));
            // Pet is booked and then deleted through its transaction page; the charts still list
            // it with 0, while the reports leave it out.
            NewTransactionViewModel pet = Open(Add(10, "Pet", DateTime.Now).TransactionID);
            pet.DeleteTransactionViewCommand.Execute(Extract(pet));
            MainViewModel main = new MainViewModel();
            main.LoadCurrentMonth();
            CategoryMonthBudget food = main.CategoryListForCurrentMonth.Single(c => c.Category.CategoryName == "Food");
            food.Budget = 50;
            main.UpdateCategoryMonthBudget(food);

            ChartsViewModel charts = new ChartsViewModel();
            charts.LoadCurrentMonthCommand.Execute(null);
            Assert.Equal(new[] { "Car 20", "Food 30", "Pet 0" }, charts.ExpensesByCategory.Select(e => e.Category + " " + e.Expense).OrderBy(s => s));
            charts.LoadPreviousMonthCommand.Execute(null);
            Assert.Equal("Food 5", charts.ExpensesByCategory.Select(e => e.Category + " " + e.Expense).Single());

            ReportsViewModel reports = new ReportsViewModel();
            reports.LoadCurrentMonthCommand.Execute(null);
            // Each report row reads category, budget, expense and difference, the difference being
            // budget minus expense: Food 50 − 30 = 20, Car 0 − 20 = −20.
            Assert.Equal(new[] { "Car 0 20 -20", "Food 50 30 20" },
                reports.ExpenseData.Expenses.Select(e => e.Category.CategoryName + " " + e.Budget + " " + e.Expense + " " + e.Diff).OrderBy(s => s));
            // The month's expense is 30 + 20 = 50: neither the deleted Pet nor last month's Food
            // counts.
            Assert.Equal(50, reports.MonthBudget.Expense);
            reports.LoadNextMonthCommand.Execute(null);
            // The next month has no transactions, so it has no rows and an expense of 0.
            Assert.Empty(reports.ExpenseData.Expenses);
            Assert.Equal(0, reports.MonthBudget.Expense);
        }
    }
}
