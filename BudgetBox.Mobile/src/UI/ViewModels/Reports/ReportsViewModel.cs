/*
 * Backs a monthly report for the standard account: one month's budget and the categories that had
 * spending. Each Load*Month command first sets MonthBudget through GetAndSaveMonthBudget, then
 * GetExpenseData builds a new ExpenseData for that MonthBudget.Month. Months are strings of a
 * four-digit year followed by a two-digit month. GetMonth steps from the MonthBudget already
 * loaded, so LoadCurrentMonth must run before the previous or next commands. Moving to a month
 * with no stored budget inserts an all-zero one.
 */
using System;
using System.Collections.Generic;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using GalaSoft.MvvmLight.Command;
using System.Windows;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI.ViewModels.Reports
{
    public class ReportsViewModel : BaseViewModel
    {
        public ExpenseData ExpenseData
        {
            get { return _expenseData; }
            set
            {
                _expenseData = value;
                RaisePropertyChanged("ExpenseData");
            }
        }

        public MonthBudget MonthBudget
        {
            get { return _monthBudget; }
            set
            {
                _monthBudget = value;
                RaisePropertyChanged("MonthBudget");
            }
        }

        public RelayCommand ShowMainViewCommand
        {
            get
            {
                return new RelayCommand(() => ShowMainMenu());
            }
        }


        public RelayCommand LoadCurrentMonthCommand
        {
            get
            {
                return new RelayCommand(() => LoadCurrentMonth());
            }
        }

        public RelayCommand LoadPreviousMonthCommand
        {
            get
            {
                return new RelayCommand(() => LoadPreviousMonth());
            }
        }

        public RelayCommand LoadNextMonthCommand
        {
            get
            {
                return new RelayCommand(() => LoadNextMonth());
            }
        }

        public void ShowMainMenu()
        {
            SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }

        public void GetExpenseData()
        {
            ExpenseData expenseData = new ExpenseData();

            Account account = Common.GetStandardAccount();

            // The month budget is read again from the repository for the report rather than
            // reusing the MonthBudget property object, though both refer to the same month and
            // account.
            expenseData.MonthBudget = new MonthBudgetRepository(App.context).GetMonthBudgetForMonthAndAccount(MonthBudget.Month, account);
            var expenses = new CategoryMonthBudgetRepository(App.context).GetAllCategoryMonthBudgetsForMonth(MonthBudget.Month, account);
            CategoryExpense categoryExpense;
            foreach (var expense in expenses)
            {
                // Only categories with positive spending go into the report; a category with
                // Expense 0 or less is left out.
                if (expense.Expense > 0)
                {
                    categoryExpense = new CategoryExpense();
                    categoryExpense.Category = expense.Category;
                    categoryExpense.Expense = expense.Expense;
                    categoryExpense.Budget = expense.Budget;

                    expenseData.Expenses.Add(categoryExpense);
                    categoryExpense = null;
                }
            }

            // The whole result is built first and assigned once, so bindings get a single change
            // notification with a finished list.
            ExpenseData = expenseData;
        }

        public void LoadNextMonth()
        {
            //get the current month value and add one to the month
            GetAndSaveMonthBudget(GetMonth(false));
            GetExpenseData();
        }

        public void LoadCurrentMonth()
        {
            GetAndSaveMonthBudget(Common.GetCurrentMonthString());
            GetExpenseData();
        }

        public void LoadPreviousMonth()
        {
            GetAndSaveMonthBudget(GetMonth(true));
            GetExpenseData();
        }

        /// <summary>
        /// Fetches the budget for the given month. If there is none, it creates a zero budget for
        /// the standard account and inserts it, so MonthBudget always has a Month that
        /// GetExpenseData and later GetMonth calls can read.
        /// </summary>
        private void GetAndSaveMonthBudget(string month)
        {
            MonthBudget = new MonthBudgetRepository(App.context).GetMonthBudgetForMonthAndAccount(month, Common.GetStandardAccount());

            //if we have no month budget create one
            if (MonthBudget == null)
            {

                MonthBudget = new MonthBudget
                {
                    Account = Common.GetStandardAccount(),
                    Month = month,
                    Budget = 0,
                    Expense = 0,
                    Income = 0
                };

                new MonthBudgetRepository(App.context).Insert(MonthBudget);
            }
        }

        /// <summary>
        /// Parses MonthBudget.Month as characters 0 to 3 for the year and 4 to 5 for the month,
        /// then returns the previous or next month in the same format; Convert.ToInt32 throws if
        /// those parts are not numeric.
        /// </summary>
        private string GetMonth(bool previous)
        {
            string monthString = string.Empty;
            int year = Convert.ToInt32(MonthBudget.Month.Substring(0, 4));
            int month = Convert.ToInt32(MonthBudget.Month.Substring(4, 2));

            if (previous)
            {
                // Month 01 wraps to month 12 of the year before.
                if (month == 1)
                {
                    monthString = Convert.ToString(year - 1) + "12";
                }
                else
                {
                    // Single-digit results are padded with "0" to keep two digits: month 9 gives
                    // "08", and month 11 gives "10" with no padding.
                    if (month - 1 < 10)
                    {
                        monthString = Convert.ToString(year) + "0" + Convert.ToString(month - 1);
                    }
                    else
                    {
                        monthString = Convert.ToString(year) + Convert.ToString(month - 1);
                    }
                }
            }
            else
            {
                // Month 12 wraps to month 01 of the next year; otherwise month 8 gives "09" and
                // month 9 gives "10".
                if (month == 12)
                {
                    monthString = Convert.ToString(year + 1) + "01";
                }
                else
                {
                    if (month + 1 < 10)
                    {
                        monthString = Convert.ToString(year) + "0" + Convert.ToString(month + 1);
                    }
                    else
                    {
                        monthString = Convert.ToString(year) + Convert.ToString(month + 1);
                    }
                }
            }

            return monthString;
        }

        private ExpenseData _expenseData;
        private MonthBudget _monthBudget;
    }

    /// <summary>
    /// Report payload: the month's budget plus one entry per category with spending. The
    /// constructor creates the list so that GetExpenseData can add to it right away.
    /// </summary>
    public class ExpenseData
    {
        public ExpenseData()
        {
            Expenses = new List<CategoryExpense>();
        }
        public MonthBudget MonthBudget { get; set; }

        public List<CategoryExpense> Expenses { get; set; }
    }

    public class CategoryExpense
    {
        public Category Category { get; set; }
        public decimal Budget { get; set; }
        public decimal Expense { get; set; }
        /// <summary>
        /// Budget minus Expense, so a positive value is money left and a negative one is
        /// overspending: budget 100 and expense 120 give -20. The getter never returns null.
        /// </summary>
        public decimal? Diff
        {
            get
            {
                return Budget - Expense;
            }
        }
    }

    /// <summary>
    /// Pairs a category with its budgeted and actual income.
    /// </summary>
    public class CategoryIncome
    {
        public Category Category { get; set; }
        public decimal Budget { get; set; }
        public decimal Income { get; set; }
    }
}
