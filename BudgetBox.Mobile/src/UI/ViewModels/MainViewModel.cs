/*
 * Holds the state behind the main budget screen: the chosen month's budget, the budget meter's
 * text, fill and color, the month's category budgets and the standard account's name.
 * LoadCurrentMonth, LoadPreviousMonth and LoadNextMonth all go through GetAndSaveMonthBudget. That
 * method fetches or creates the month's budget for the standard account and then refreshes the
 * derived properties. Previous and next months are computed from the MonthBudget already loaded,
 * so a month must be loaded before stepping. Each navigation command sends a request message
 * carrying a view URI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using GalaSoft.MvvmLight.Command;
using Microsoft.Phone.Scheduler;

namespace BudgetBox.Mobile.UI.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared instance, created on first read through the nested holder class; the constructor
        /// is public, so separate instances can still be built.
        /// </summary>
        public static MainViewModel Instance
        {
            get { return Nested.Instance; }
        }

        private ObservableCollection<CategoryMonthBudget> _categoryListForCurrentMonth;
        private MonthBudget _monthBudget;

        private MonthBudgetRepository _monthBudgetRepository;
        private CategoryMonthBudgetRepository _categoryMonthBudgetRepository;

        public MainViewModel()
        {
            _monthBudgetRepository = new MonthBudgetRepository(App.context);
            _categoryMonthBudgetRepository = new CategoryMonthBudgetRepository(App.context);
        }

        /// <summary>
        /// Holder class whose static field is initialized only when Instance is first read, which
        /// delays building the repositories until then.
        /// </summary>
        private class Nested
        {
            //Explicit static constructor to tell C# compiler
            //not to mark type as beforefieldinit
            static Nested()
            {
            }

            internal static readonly MainViewModel Instance = new MainViewModel();
        }

        private string _percentage;
        private decimal _budgetRemaining;
        private short _percentageFill;
        private string _percentageColor;

        public ObservableCollection<CategoryMonthBudget> CategoryListForCurrentMonth
        {
            get { return _categoryListForCurrentMonth; }
            set
            {
                _categoryListForCurrentMonth = value;
                RaisePropertyChanged("CategoryListForCurrentMonth");
            }
        }

        public MonthBudget MonthBudget
        {
            get { return _monthBudget; }
            set
            {
                _monthBudget = value;
                if (_monthBudget != null)
                {
                    // Remaining budget is recomputed only for a non-null value; assigning null
                    // leaves the previous BudgetRemaining unchanged.
                    BudgetRemaining = MonthBudget.Budget - MonthBudget.Expense;
                }
                RaisePropertyChanged("MonthBudget");
            }
        }

        public decimal BudgetRemaining
        {
            get { return _budgetRemaining; }
            set
            {
                _budgetRemaining = value;
                RaisePropertyChanged("BudgetRemaining");
            }
        }

        public string Percentage
        {
            get
            {
                return _percentage;
            }
            set
            {
                _percentage = value;
                RaisePropertyChanged("Percentage");
            }
        }

        public short PercentageFill
        {
            get { return _percentageFill; }
            set
            {
                _percentageFill = value;
                RaisePropertyChanged("PercentageFill");
            }
        }

        public List<Reminder> Reminders
        {
            get { return _reminders; }
            set
            {
                _reminders = value;
                RaisePropertyChanged("Reminders");
            }
        }

        public string PercentageColor
        {
            get { return _percentageColor; }
            set
            {
                _percentageColor = value;
                RaisePropertyChanged("PercentageColor");
            }
        }

        private List<Reminder> _reminders;

        private string _standardAccount;

        public string StandardAccount
        {
            get { return _standardAccount; }
            set 
            { _standardAccount = value;
            RaisePropertyChanged("StandardAccount");
            }
        }

        /// <summary>
        /// Each read of a command property builds a new RelayCommand instance.
        /// </summary>
        public RelayCommand ShowAccountsScreenCommand
        {
            get
            {
                return new RelayCommand(() => ShowAccountsScreen());
            }
        }

        public RelayCommand ShowNewTransactionCommand
        {
            get
            {
                return new RelayCommand(() => ShowNewTransactionScreen());
            }
        }

        public RelayCommand ShowTransactionsCommand
        {
            get
            {
                return new RelayCommand(() => ShowTransactions());
            }
        }

        public RelayCommand ShowSettingsCommand
        {
            get
            {
                return new RelayCommand(() => ShowSettings());
            }
        }

        public RelayCommand ShowChartsCommand
        {
            get
            {
                return new RelayCommand(() => ShowCharts());
            }
        }

        public RelayCommand ShowGoalsCommand
        {
            get
            {
                return new RelayCommand(() => ShowGoals());
            }
        }

        public RelayCommand ShowAboutCommand
        {
            get
            {
                return new RelayCommand(() => ShowAbout());
            }
        }

        public RelayCommand ShowReportsCommand
        {
            get
            {
                return new RelayCommand(() => ShowReports());
            }
        }

        public RelayCommand<string> ShowTransactionForReminderCommand
        {
            get
            {
                return new RelayCommand<string>(
                    ((reminderReference) => ShowTransactionForReminder(reminderReference)));
            }
        }

        private void ShowAccountsScreen()
        {
            SendNavigationRequestMessage(new Uri("/Views/Accounts/AccountsView.xaml", UriKind.Relative));
        }

        private void ShowNewTransactionScreen()
        {
            SendNavigationRequestMessage(new Uri("/Views/NewTransactionView.xaml", UriKind.Relative));
        }

        private void ShowTransactions()
        {
            SendNavigationRequestMessage(new Uri("/Views/TransactionsOverview.xaml", UriKind.Relative));
        }

        private void ShowSettings()
        {
            SendNavigationRequestMessage(new Uri("/Views/SettingsView.xaml", UriKind.Relative));
        }

        private void ShowCharts()
        {
            SendNavigationRequestMessage(new Uri("/Views/ChartsView.xaml", UriKind.Relative));
        }

        private void ShowGoals()
        {
            SendNavigationRequestMessage(new Uri("/Views/GoalsView.xaml", UriKind.Relative));
        }

        private void ShowTransactionForReminder(string reminderReference)
        {
            // The reminder reference is appended to the query string exactly as given, without
            // escaping.
            SendNavigationRequestMessage(new Uri("/Views/NewTransactionView.xaml?ReminderReference=" + reminderReference, UriKind.Relative));
        }

        private void ShowAbout()
        {
            SendNavigationRequestMessage(new Uri("/Views/About/AboutView.xaml", UriKind.Relative));
        }

        private void ShowReports()
        {
            SendNavigationRequestMessage(new Uri("/Views/Reports/ReportsView.xaml", UriKind.Relative));
        }

        public void LoadPreviousMonth()
        {
            GetAndSaveMonthBudget(GetMonth(true));
        }

        public void LoadNextMonth()
        {
            GetAndSaveMonthBudget(GetMonth(false));
        }

        /// <summary>
        /// Uses the calendar's current month, not the month currently shown.
        /// </summary>
        public void LoadCurrentMonth()
        {
            GetAndSaveMonthBudget(Common.GetCurrentMonthString());
        }

        public void UpdateMonthBudget()
        {
            _monthBudgetRepository.Update(MonthBudget);
        }

        public void UpdateCategoryMonthBudget(CategoryMonthBudget categoryMonthBudget)
        {
            _categoryMonthBudgetRepository.Update(categoryMonthBudget);
            // Reloads the calendar's current month, so after a category budget is saved the screen
            // shows today's month even if another month was displayed.
            this.LoadCurrentMonth();
        }

        private void GetAndSaveMonthBudget(string month)
        {
            // Each GetStandardAccount call creates a new repository; this method makes up to four
            // such calls, counting the one in GetCategoryMonthBudgetsForMonth.
            MonthBudget = _monthBudgetRepository.GetMonthBudgetForMonthAndAccount(month, Common.GetStandardAccount());

            // With no stored budget for the month, a zero-valued one is created and inserted, so
            // MonthBudget is non-null for the steps below and for later GetMonth calls.
            if (MonthBudget == null)
            {
                MonthBudget = new MonthBudget()
                {
                    Account = Common.GetStandardAccount(),
                    Month = month,
                    Budget = 0,
                    Expense = 0,
                    Income = 0
                };
                _monthBudgetRepository.Insert(MonthBudget);
            }

            // Must follow the null check, since the meter calculation reads MonthBudget.Budget and
            // Expense directly.
            CalculatePercentageForBudgetmeter();

            GetCategoryMonthBudgetsForMonth(month);

            StandardAccount = Common.GetStandardAccount().AccountName;
        }

        /// <summary>
        /// Parses MonthBudget.Month as yyyyMM, so a MonthBudget must already be loaded; e.g.
        /// "202401" with previous gives "202312", and "202412" with next gives "202501".
        /// </summary>
        private string GetMonth(bool previous)
        {
            string month = string.Empty;
            //New year in the midle of the month, we have to split these integers
            int year = Convert.ToInt32(MonthBudget.Month.Substring(0, 4));
            int monthCount = Convert.ToInt32(MonthBudget.Month.Substring(4, 2));

            if (previous)
            {
                if (monthCount == 1)
                {
                    // January steps back to December of the prior year.
                    month = (year - 1) + "12";
                }
                else if (monthCount - 1 < 10)
                {
                    // The "0" literal makes this string concatenation and pads single-digit
                    // months, e.g. 2024 and month 3 give "202403".
                    month = year + "0" + (monthCount - 1);
                }
                else
                {
                    // The empty string forces string concatenation; without it year and month
                    // would be added as integers, e.g. 2024 + 11 = 2035.
                    month = year + "" + (monthCount - 1);
                }
            }
            else
            {
                if (monthCount == 12)
                {
                    // December rolls forward to January of the next year.
                    month = (year + 1) + "01";
                }
                else if (monthCount + 1 < 10)
                {
                    month = year + "0" + (monthCount + 1);
                }
                else
                {
                    month = year + "" + (monthCount + 1);
                }
            }

            return month;
        }

        /// <summary>
        /// Maps the month's expense-to-budget ratio onto the meter. A zero budget shows a message
        /// with an empty fill and leaves PercentageColor as it was. An expense equal to or above
        /// the budget fills the meter completely. Any other ratio scales the fill and picks a
        /// color.
        /// </summary>
        public void CalculatePercentageForBudgetmeter()
        {
            decimal percentage = 0;

            // Checked first so the division below never divides by zero.
            if (MonthBudget.Budget == 0)
            {
                Percentage = "No budget specified.";
                PercentageFill = 0;
                return;
            }

            if (MonthBudget.Expense == MonthBudget.Budget)
            {
                Percentage = "100 %";
                PercentageFill = 410;
                PercentageColor = "DarkGreen";
                return;
            }

            if (MonthBudget.Expense > MonthBudget.Budget)
            {
                Percentage = "Budget exceeded!";
                PercentageFill = 410;
                PercentageColor = "DarkRed";
                return;
            }

            // Rounded to four places before use, e.g. Expense 123 and Budget 400 give 0.3075,
            // shown as "30.75 %".
            percentage = Math.Round(((MonthBudget.Expense) / (MonthBudget.Budget)), 4);

            // The 0.## format drops trailing zeros, so a ratio of 0.75 prints as "75 %".
            Percentage = String.Format("{0:0.##}", Math.Round(percentage * 100, 2)) + " %";

            // 410 is the full-meter fill, and the fill scales linearly below it. Math.Round on a
            // decimal rounds halves to even, so Expense 300 of Budget 400 gives 410 × 0.75 =
            // 307.5, which becomes 308.
            PercentageFill = (short)Math.Round(410 * percentage, 0);

            // Exactly 0.9 counts as red, as in CategoryMonthBudget; exactly 0.75 stays DarkGreen.
            if (percentage > 0.75m && percentage < 0.9m)
            {
                PercentageColor = "DarkOrange";
            }
            else if (percentage >= 0.9m)
            {
                PercentageColor = "DarkRed";
            }
            else
            {
                // Covers ratios up to and including 0.75, e.g. 0.3075 stays DarkGreen.
                PercentageColor = "DarkGreen";
            }

        }

        private void GetCategoryMonthBudgetsForMonth(string month)
        {
            // Replaces the whole collection rather than editing it, so bindings are notified
            // through the property setter.
            CategoryListForCurrentMonth = new ObservableCollection<CategoryMonthBudget>(_categoryMonthBudgetRepository.GetAllCategoryMonthBudgetsForMonth(month, Common.GetStandardAccount()));
        }
    }
}
