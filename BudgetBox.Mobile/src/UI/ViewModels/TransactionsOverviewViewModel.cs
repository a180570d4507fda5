/*
 * View model for the transactions overview page: it holds the selected month's budget, three
 * bindable transaction lists and the commands the page binds to. LoadCurrentMonth,
 * LoadPreviousMonth or LoadNextMonth pick a month by replacing MonthBudget. The transaction lists
 * are filled only when GetAllTransactionsCommand runs, and that needs MonthBudget set first.
 * Previous and next compute a "yyyyMM" month key from the current one and create an empty budget
 * row when none is stored. Navigation commands send page URIs through
 * SendNavigationRequestMessage.
 */
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.ObjectModel;

namespace BudgetBox.Mobile.UI.ViewModels
{
    public class TransactionsOverviewViewModel : BaseViewModel
    {
        /// <summary>
        /// List of transactions
        /// </summary>
        private ObservableCollection<Transaction> _transactionsList;

        /// <summary>
        /// List of transactions with reminders
        /// </summary>
        private ObservableCollection<Transaction> _transactionsWithReminderList;

        /// <summary>
        /// List of transactions that recur
        /// </summary>
        private ObservableCollection<Transaction> _transactionsWithRecurrenceList;

        /// <summary>
        /// Month Budget instance
        /// </summary>
        private MonthBudget _monthBudget;

        /// <summary>
        /// Month Budget Repository
        /// </summary>
        private IMonthBudgetRepository _monthBudgetRepository;

        /// <summary>
        /// Transaction Repository
        /// </summary>
        private ITransactionRepository _transactionRepository;

        /// <summary>
        /// View Model constructor
        /// </summary>
        public TransactionsOverviewViewModel()
        {
            // Only the main list starts as an empty collection; the reminder and recurrence lists
            // stay null until GetAllTransactionsForMonth assigns them. Both repositories share
            // App.context.
            _transactionsList = new ObservableCollection<Transaction>();
            _monthBudgetRepository = new MonthBudgetRepository(App.context);
            _transactionRepository = new TransactionRepostiory(App.context);
        }

        /// <summary>
        /// Instance of the month budget
        /// </summary>
        public MonthBudget MonthBudget
        {
            get { return _monthBudget; }
            set 
            { 
                // Raising the notification after assignment lets bindings reread the month's
                // figures; the transaction lists are not reloaded here.
                _monthBudget = value;
                RaisePropertyChanged("MonthBudget");
            }
        }

        /// <summary>
        /// List of transactions
        /// </summary>
        public ObservableCollection<Transaction> TransactionsList
        {
            get { return _transactionsList; }
            set 
            { 
                _transactionsList = value;
                RaisePropertyChanged("TransactionsList");
            }
        }

        /// <summary>
        /// List of transactions with reminders
        /// </summary>
        public ObservableCollection<Transaction> TransactionsWithReminderList
        {
            get { return _transactionsWithReminderList; }
            set
            {
                _transactionsWithReminderList = value;
                RaisePropertyChanged("TransactionsWithReminderList");
            }
        }

        /// <summary>
        /// TRansactions with recurrence
        /// </summary>
        public ObservableCollection<Transaction> TransactionsWithRecurrenceList
        {
            get { return _transactionsWithRecurrenceList; }
            set
            {
                _transactionsWithRecurrenceList = value;
                RaisePropertyChanged("TransactionsWithRecurrenceList");
            }
        }

        /// <summary>
        /// Command to get all transactions for the month
        /// </summary>
        public RelayCommand GetAllTransactionsCommand
        {
            get
            {
                // A new command object is returned on each read, and no can-execute predicate is
                // given, so it can always run.
                return new RelayCommand(() =>
                {
                    GetAllTransactionsForMonth();
                });
            }
        }

        /// <summary>
        /// Command to show the add transaction view
        /// </summary>
        public RelayCommand ShowAddTransactionViewCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ShowAddTransactionView();
                });
            }
        }

        /// <summary>
        /// Command to show the edit transaction view
        /// </summary>
        public RelayCommand<int> ShowEditTransactionViewCommand
        {
            get
            {
                // The bound parameter is the transaction's ID, passed on into the edit page's
                // query string.
                return new RelayCommand<int>((int transactionID) =>
                {
                    ShowEditTransactionView(transactionID);
                });
            }
        }

        /// <summary>
        /// Show the main menu
        /// </summary>
        public RelayCommand ShowMainMenuCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ShowMainMenu();
                });
            }
        }

        public RelayCommand LoadCurrentMonthCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    LoadCurrentMonth();
                });
            }
        }

        public RelayCommand LoadPreviousMonthCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    LoadPreviousMonth();
                });
            }
        }

        public RelayCommand LoadNextMonthCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    LoadNextMonth();
                });
            }
        }

        /// <summary>
        /// Queries the database for transactions and adds
        /// them to the list.
        /// </summary>
        private void GetAllTransactionsForMonth()
        {
            // Reads _monthBudget.Month, so a month must be loaded first; the reminder and
            // recurrence queries take only the account, not the month.
            TransactionsList = _transactionRepository.GetAllTransactionsForMonth(_monthBudget.Month, Common.GetStandardAccount());
            TransactionsWithReminderList = _transactionRepository.GetAllTransactionsWithReminder(Common.GetStandardAccount());
            TransactionsWithRecurrenceList = _transactionRepository.GetAllTransactionsWithRecurrence(Common.GetStandardAccount());
        }

        private void ShowAddTransactionView()
        {
            SendNavigationRequestMessage(new Uri("/Views/NewTransactionView.xaml", UriKind.Relative));
        }

        private void ShowEditTransactionView(int transactionID)
        {
            // Editing uses the same page as adding, with an ID query parameter: ID 42 gives
            // /Views/NewTransactionView.xaml?ID=42.
            SendNavigationRequestMessage(new Uri("/Views/NewTransactionView.xaml?ID=" + transactionID, UriKind.Relative));
        }

        public void ShowMainMenu()
        {
            // Unlike the add and edit navigations this method is public, so the view can call it
            // directly.
            SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }

        public void LoadCurrentMonth()
        {
            // Unlike the previous and next loaders this inserts nothing, so MonthBudget is null
            // when no row exists for the current month.
            MonthBudget = _monthBudgetRepository.GetMonthBudgetForMonthAndAccount(Common.GetCurrentMonthString(), Common.GetStandardAccount());
        }

        public void LoadPreviousMonth()
        {
            string newMonthString = string.Empty;

            // Month is read as a "yyyyMM" string: the first four characters are the year and the
            // next two the month.
            int year = Convert.ToInt32(MonthBudget.Month.Substring(0, 4));
            int month = Convert.ToInt32(MonthBudget.Month.Substring(4, 2));

            // January rolls back a year: "201401" becomes "201312".
            if (month == 1)
            {
                newMonthString = (year - 1) + "12";
            }
            else
            {
                // Single-digit months are zero-padded to keep the six-character key: "201410"
                // gives "201409", while "201411" gives "201410".
                if ((month - 1) < 10)
                {
                    newMonthString = year + "0" + (month - 1);
                }
                else
                {
                    newMonthString = (year) + "" + (month - 1);
                }
            }

            GetAndSaveMonthBudget(newMonthString);
        }

        public void LoadNextMonth()
        {
            string newMonthString = string.Empty;

            int year = Convert.ToInt32(MonthBudget.Month.Substring(0, 4));
            int month = Convert.ToInt32(MonthBudget.Month.Substring(4, 2));

            // December rolls into January of the next year: "201412" becomes "201501"; otherwise
            // "201408" gives "201409" and "201409" gives "201410".
            if (month == 12)
            {
                newMonthString = (year + 1) + "01";
            }
            else
            {
                if ((month + 1) < 10)
                {
                    newMonthString = year + "0" + (month + 1);
                }
                else
                {
                    newMonthString = year + "" + (month + 1);
                }
            }

            GetAndSaveMonthBudget(newMonthString);
        }

        private void GetAndSaveMonthBudget(string month)
        {
            // The setter fires here first, possibly with null, and again below if a new budget has
            // to be made.
            MonthBudget = _monthBudgetRepository.GetMonthBudgetForMonthAndAccount(month, Common.GetStandardAccount());

            if (MonthBudget == null)
            {
                // A missing month gets a zeroed budget for the standard account and is stored, so
                // later loads find it.
                MonthBudget = new MonthBudget
                {
                    Account = Common.GetStandardAccount(),
                    Month = month,
                    Budget = 0,
                    Income = 0,
                    Expense = 0
                };

                _monthBudgetRepository.Insert(MonthBudget);
            }
        }
    }
}
