/*
 * Supplies the charts view with a month budget and a per-category expense list for the standard
 * account. Loading the current, previous or next month fetches that month's MonthBudget and its
 * CategoryMonthBudgets through repositories built on the shared App.context. Each load then
 * refills the single ExpensesByCategory collection with one name and amount pair per category. The
 * previous and next month are worked out from the MonthBudget already loaded, so a month must be
 * loaded first. Each command property returns a new RelayCommand that calls the matching method.
 */
using System;
using System.Windows;
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.UI;
using GalaSoft.MvvmLight.Command;
namespace BudgetBox.Mobile.UI.ViewModels
{
    public class ChartsViewModel:BaseViewModel
    {

        private MonthBudget _monthBudget = null;
        private IMonthBudgetRepository _monthBudgetRepository;
        private ICategoryMonthBudgetRepository _categoryMonthBudgetRepository;
        /// <summary>
        /// Created once and refilled with Clear and Add, so a view bound to it sees each reload
        /// without the property being replaced.
        /// </summary>
        private ObservableCollection<ExpenseByCategory> _expensesByCategory = new ObservableCollection<ExpenseByCategory>();
        public ChartsViewModel()
            : base()
        {
            _monthBudgetRepository = new MonthBudgetRepository(App.context);
            _categoryMonthBudgetRepository = new CategoryMonthBudgetRepository(App.context);
        }

        public ObservableCollection<ExpenseByCategory> ExpensesByCategory
        {
            get { return _expensesByCategory; }
            set { _expensesByCategory = value; RaisePropertyChanged("ExpensesByCategory"); }
        }

        public MonthBudget MonthBudget
        {
            get { return _monthBudget; }
            set { _monthBudget = value; RaisePropertyChanged("MonthBudget"); }
        }

        /// <summary>
        /// Each get creates a new RelayCommand around the method, with no can-execute condition.
        /// </summary>
        public RelayCommand GetAllDataForTransactionsPermonthGraphCommand
        {
            get
            {
                return new RelayCommand(() => GetAllDataForTransactionsPermonthGraph());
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
            // Navigation is requested through BaseViewModel's navigation message and is not done
            // directly here.
            SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }


        public void LoadCurrentMonth()
        {
            MonthBudget = _monthBudgetRepository.GetMonthBudgetForMonthAndAccount(Common.GetCurrentMonthString(), Common.GetStandardAccount());
            // Categories are fetched for the Month of the budget just loaded, so the list always
            // matches MonthBudget.
            ObservableCollection<CategoryMonthBudget> categoryMonthBudgetsCollection = new ObservableCollection<CategoryMonthBudget>(_categoryMonthBudgetRepository.GetAllCategoryMonthBudgetsForMonth(MonthBudget.Month,Common.GetStandardAccount()));
               // Clearing before adding keeps items from an earlier month out of the list.
               ExpensesByCategory.Clear();
              ExpenseByCategory expenseByCategory;
               foreach (CategoryMonthBudget categoryMonthBudget in categoryMonthBudgetsCollection)
               {
                   expenseByCategory = new ExpenseByCategory();
                   expenseByCategory.Category = categoryMonthBudget.Category.CategoryName;
                   // Expense is cast to double to fill the chart item's Expense property.
                   expenseByCategory.Expense =(double) categoryMonthBudget.Expense;
                   ExpensesByCategory.Add(expenseByCategory);
               }
             
        }

        public void LoadPreviousMonth()
        {
            string previousMonthString = string.Empty;
            // Month is read as four year digits followed by two month digits; for example "201403"
            // gives year 2014 and month 3.
            int year = Convert.ToInt32(MonthBudget.Month.Substring(0, 4));
            int month = Convert.ToInt32(MonthBudget.Month.Substring(4, 2));
            // January wraps to December of the year before, so 201401 becomes 201312. Months below
            // 10 get a leading zero so the string stays six characters, so 201403 becomes 201402,
            // while 201411 becomes 201410.
            if (month == 1)
            {
                previousMonthString = (year - 1) + "12";
            }
            else if ((month - 1) < 10)
            {
                previousMonthString = year + "0" + (month - 1);
            }
            else
            {
                previousMonthString = year + "" + (month - 1);
            }
           
            // The new MonthBudget replaces the old one, so the next previous or next step starts
            // from this month.
            MonthBudget = _monthBudgetRepository.GetMonthBudgetForMonthAndAccount(previousMonthString, Common.GetStandardAccount());
            ObservableCollection<CategoryMonthBudget> categoryMonthBudgetsCollection = new ObservableCollection<CategoryMonthBudget>(_categoryMonthBudgetRepository.GetAllCategoryMonthBudgetsForMonth(previousMonthString, Common.GetStandardAccount()));
            ExpensesByCategory.Clear();
            ExpenseByCategory expenseByCategory;
            foreach (CategoryMonthBudget categoryMonthBudget in categoryMonthBudgetsCollection)
            {
                expenseByCategory = new ExpenseByCategory();
                expenseByCategory.Category = categoryMonthBudget.Category.CategoryName;
                expenseByCategory.Expense = (double)categoryMonthBudget.Expense;
                ExpensesByCategory.Add(expenseByCategory);
            }

        }

        public void LoadNextMonth()
        {
            string nextMonthString = string.Empty;
            // Parses the loaded Month the same way as LoadPreviousMonth, with four year digits and
            // then two month digits.
            int year = Convert.ToInt32(MonthBudget.Month.Substring(0, 4));
            int month = Convert.ToInt32(MonthBudget.Month.Substring(4, 2));
            // December wraps to January of the next year, so 201412 becomes 201501. A zero is
            // added below 10, so 201408 becomes 201409, and 201409 becomes 201410.
            if (month == 12)
            {
                nextMonthString = (year + 1) + "01";
            }
            else if ((month + 1) < 10)
            {
                nextMonthString = year + "0" + (month + 1);
            }
            else
            {
                nextMonthString = year + "" + (month + 1);
            }

            // Stepping again later starts from this month, because MonthBudget is replaced here.
            MonthBudget = _monthBudgetRepository.GetMonthBudgetForMonthAndAccount(nextMonthString, Common.GetStandardAccount());
            ObservableCollection<CategoryMonthBudget> categoryMonthBudgetsCollection = new ObservableCollection<CategoryMonthBudget>(_categoryMonthBudgetRepository.GetAllCategoryMonthBudgetsForMonth(nextMonthString, Common.GetStandardAccount()));
            ExpensesByCategory.Clear();
            ExpenseByCategory expenseByCategory;
            foreach (CategoryMonthBudget categoryMonthBudget in categoryMonthBudgetsCollection)
            {
                expenseByCategory = new ExpenseByCategory();
                expenseByCategory.Category = categoryMonthBudget.Category.CategoryName;
                expenseByCategory.Expense = (double)categoryMonthBudget.Expense;
                ExpensesByCategory.Add(expenseByCategory);
            }
           
        }
        #region Transaction Per Month Graph

        public void GetAllDataForTransactionsPermonthGraph()
        {
        }

        #endregion
    }

    /// <summary>
    /// One chart point: a category name and the expense recorded for it in the loaded month.
    /// </summary>
    public class ExpenseByCategory
    {
        public string Category { get; set; }
        public double Expense { get; set; }
    }
}
