/*
 * Backs the page that adds or edits a transaction and also offers a shared Instance. One
 * LoadTransaction overload, by ID or by reminder reference, fills the bound properties and a
 * ReminderExtended; the save, update and delete commands then read that state back. Each
 * transaction carries a ReminderReference GUID that is the Name of a phone Reminder. The save
 * paths translate the chosen ReminderOccuranceEnum into the Reminder's RecurrenceInterval before
 * storing it through the reminder repository. Loading stores the transaction and a snapshot of its
 * original values in fields, so a load must precede update or delete; save, update, delete and
 * cancel each end with a navigation request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using GalaSoft.MvvmLight.Command;
using BudgetBox.Main;
using Microsoft.Phone.Scheduler;
using BudgetBox.Mobile.Repository.SQLCE;
namespace BudgetBox.Mobile.UI.ViewModels
{
    public sealed class NewTransactionViewModel : BaseViewModel
    {
        #region fields
        private ITransactionRepository _repository;
        private ICategoryMonthBudgetRepository _categoryMonthBudgetRepository;
        private IMonthBudgetRepository _monthBudgetRepository;
        private Category _category;
        private Account _account;
        private Recurrence _recurrence;
        private Goal _goal;
        private decimal _amount;
        private DateTime _date;
        /// <summary>
        /// Transaction found by the last load. DeleteTransaction and UpdateTransaction take its
        /// TransactionID, and DeleteTransaction also uses its ReminderReference.
        /// </summary>
        private Transaction _loadedTransaction;
        /// <summary>
        /// Snapshot of amount, type, goal and category month budget taken at load, before the bound
        /// properties are edited. It is null for a new transaction and is handed to the repository
        /// on update.
        /// </summary>
        private OriginalTransactionInfo _originalTransactionInfo;
        private string _note;
        private int _transactionType;
        /// <summary>
        /// Holds the Reminder whose Name is the transaction's reminder GUID, plus the occurrence
        /// chosen on the page; SaveTransaction and UpdateTransaction read both.
        /// </summary>
        private ReminderExtended _reminderExtended;
        private IReminderRepository _reminderRepository;
        #endregion
        #region constructor

        /// <summary>
        /// Builds the three data repositories on the shared App.context.
        /// </summary>
        public NewTransactionViewModel()
        {
            _repository = new TransactionRepostiory(App.context);
            _categoryMonthBudgetRepository = new CategoryMonthBudgetRepository(App.context);
            _monthBudgetRepository = new MonthBudgetRepository(App.context);
            _reminderRepository = new ReminderRepository();
        }

        /// <summary>
        /// Lets callers supply the three data repositories; the reminder repository is still
        /// created here, as in the other constructor.
        /// </summary>
        public NewTransactionViewModel(ITransactionRepository repository, ICategoryMonthBudgetRepository categoryMonthBudgetRepository, IMonthBudgetRepository monthBudgetRepository)
        {
            _repository = repository;
            _categoryMonthBudgetRepository = categoryMonthBudgetRepository;
            _monthBudgetRepository = monthBudgetRepository;
            _reminderRepository = new ReminderRepository();
        }
        #endregion

        #region instance
        /// <summary>
        /// Shared instance, created once by the Nested static initializer no later than the first
        /// read of this property. The public constructors can still create separate instances that
        /// keep their own state.
        /// </summary>
        public static NewTransactionViewModel Instance { get { return Nested.Instance; } }

        private class Nested
        {
            internal static readonly NewTransactionViewModel Instance = new NewTransactionViewModel();
        }
        #endregion

        #region properties

        public decimal Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
                RaisePropertyChanged("Amount");
            }
        }

        /// <summary>
        /// Plain auto-property: assigning it raises no change notification, unlike the other
        /// properties.
        /// </summary>
        public CategoryMonthBudget CategoryMonthBudget { get; set; }

        public Category Category
        {
            get
            {
                return _category;
            }
            set
            {
                _category = value;
                RaisePropertyChanged("Category");
            }
        }

        public Goal Goal
        {
            get
            {
                return _goal;
            }
            set
            {
                _goal = value;
                RaisePropertyChanged("Goal");
            }
        }

        public Recurrence Recurrence
        {
            get
            {
                return _recurrence;
            }
            set
            {
                _recurrence = value;
                RaisePropertyChanged("Recurrence");
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
                RaisePropertyChanged("Date");
            }
        }

        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                _note = value;
                RaisePropertyChanged("Note");
            }
        }

        public int TransactionType
        {
            get
            {
                return _transactionType;
            }
            set
            {
                _transactionType = value;
                RaisePropertyChanged("TransactionType");
            }
        }

        public Account Account
        {
            get
            {
                return _account;
            }
            set
            {
                _account = value;
                RaisePropertyChanged("Account");
            }
        }

        public ReminderExtended ReminderExtended
        {
            get
            {
                return _reminderExtended;
            }
            set
            {
                _reminderExtended = value;
                RaisePropertyChanged("ReminderExtended");
            }
        }


        #endregion

        #region commands
        /// <summary>
        /// Each get builds a new RelayCommand around the matching private method; none is cached.
        /// </summary>
        public RelayCommand<Transaction> SaveTransactionCommand
        {
            get
            {
                return new RelayCommand<Transaction>(delegate(Transaction transaction) { SaveTransaction(transaction); });
            }
        }

        public RelayCommand<Transaction> DeleteTransactionViewCommand
        {
            get
            {
                return new RelayCommand<Transaction>(delegate(Transaction transaction) { DeleteTransaction(transaction); });
            }
        }

        public RelayCommand ShowMainMenuCommand
        {
            get
            {
                return new RelayCommand(() => ShowMainMenu());
            }
        }

        public RelayCommand CancelAddTransactionCommand
        {
            get
            {
                return new RelayCommand(() => CancelAddTransaction());
            }
        }

        public RelayCommand<int> LoadTransactionCommand
        {
            get
            {
                return new RelayCommand<int>(delegate(int transactionID) { LoadTransaction(transactionID); });
            }
        }

        /// <summary>
        /// Routes to the string overload of LoadTransaction, which finds the transaction by its
        /// reminder GUID.
        /// </summary>
        public RelayCommand<string> LoadTransactionCommandByReminderReference
        {
            get
            {
                return new RelayCommand<string>(delegate(string reminderReference) { LoadTransaction(reminderReference); });
            }
        }

        public RelayCommand<Transaction> UpdateTransactionCommand
        {
            get
            {
                return new RelayCommand<Transaction>(delegate(Transaction transaction) { UpdateTransaction(transaction); });
            }
        }

         
                    
        #endregion

        #region private methods
        private void SaveTransaction(Transaction transaction)
        {
            // The Reminder's Name is the GUID text set up by a load, so a load must have filled
            // ReminderExtended first. Guid.Parse throws FormatException if the Name is not a GUID.
            transaction.ReminderReference = Guid.Parse(ReminderExtended.Reminder.Name);

            // Each occurrence is stored as its own RecurrenceInterval, Once as None.
            // LoadTransaction reverses this mapping, so both sides must change together.
            if (ReminderExtended.ReminderOccurance != ReminderOccuranceEnum.None)
            {
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Once)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.None;
                }
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Daily)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.Daily;
                }
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Monthly)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.Monthly;
                }
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Weekly)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.Weekly;
                }
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Yearly)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.Yearly;
                }
                // Saved only after RecurrenceType is set. With occurrence None no reminder is
                // stored, yet the transaction still keeps the GUID.
                _reminderRepository.Save(ReminderExtended.Reminder);
            }
            // The transaction is inserted after the reminder, and only then does the page navigate
            // to the overview.
            _repository.Insert(transaction);
            SendNavigationRequestMessage(new Uri("/Views/TransactionsOverview.xaml", UriKind.Relative));
        }

        private void ShowMainMenu()
        {
            SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }

        private void CancelAddTransaction()
        {
            SendNavigationRequestMessage(new Uri("/Views/TransactionsOverview.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Public, unlike the other actions. The passed transaction receives the loaded ID, then
        /// the reminder named by the loaded transaction's reference is removed before the
        /// transaction itself, so a prior successful load is required.
        /// </summary>
        public void DeleteTransaction(Transaction transaction)
        {
            transaction.TransactionID = _loadedTransaction.TransactionID;
            _reminderRepository.Delete(_loadedTransaction.ReminderReference.ToString());
            _repository.Delete(transaction);
            SendNavigationRequestMessage(new Uri("/Views/TransactionsOverview.xaml", UriKind.Relative));
        }

        /// <summary>
        /// ID 0 prepares a blank new transaction, and a nonzero ID fills every bound property from
        /// the stored transaction. If the repository returns null, only _loadedTransaction changes,
        /// so the values of an earlier load remain on this instance.
        /// </summary>
        private void LoadTransaction(int transactionID)
        {
            if (transactionID != 0)
            {
                _loadedTransaction = _repository.GetTransactionByID(transactionID);
                if (_loadedTransaction != null)
                {
                    // Taken before the bound properties are assigned, so it records the stored
                    // values that UpdateTransaction later passes along with the edited ones.
                    _originalTransactionInfo = new OriginalTransactionInfo();
                    _originalTransactionInfo.Amount = _loadedTransaction.Amount;
                    _originalTransactionInfo.TransactionType = _loadedTransaction.TransactionType;
                    _originalTransactionInfo.Goal = _loadedTransaction.Goal;
                    _originalTransactionInfo.CategoryMonthBudget = _loadedTransaction.CategoryMonthBudget;
                    // Always the standard account, never an account read from the transaction.
                    Account = Common.GetStandardAccount();
                    Amount = _loadedTransaction.Amount;
                    Category = _loadedTransaction.Category;
                    CategoryMonthBudget = _loadedTransaction.CategoryMonthBudget;
                    Recurrence = _loadedTransaction.Recurrence;
                    Note = _loadedTransaction.Note;
                    Date = _loadedTransaction.Date;
                    Goal = _loadedTransaction.Goal;
                    TransactionType = _loadedTransaction.TransactionType;
                    List<Reminder> reminders = _reminderRepository.GetReminders();

                    ReminderExtended = new ReminderExtended();
                    // Matches the reminder whose Name equals the GUID's string form.
                    // FirstOrDefault yields null when no stored reminder has that name.
                    ReminderExtended.Reminder = reminders.Where(reminder => reminder.Name.Equals(_loadedTransaction.ReminderReference.ToString())).FirstOrDefault();
                    if (ReminderExtended.Reminder == null)
                    {
                        ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.None;
                        // The placeholder keeps the same GUID name, so a later save or update
                        // parses the same reference and stores any newly chosen reminder under it.
                        ReminderExtended.Reminder = new Reminder(_loadedTransaction.ReminderReference.ToString());
                        // Returning keeps the occurrence None; otherwise the mapping below would
                        // read the placeholder's RecurrenceType.
                        return;
                    }
                    // Inverse of the save mapping: each interval is read back as its own
                    // occurrence, None as Once.
                    if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.None)
                    {
                        ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Once;
                    }
                    if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.Daily)
                    {
                        ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Daily;
                    }
                    if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.Weekly)
                    {
                        ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Weekly;
                    }
                    if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.Monthly)
                    {
                        ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Monthly;
                    }
                    if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.Yearly)
                    {
                        ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Yearly;
                    }
                }
            }

            else
            {
                // A new transaction has no snapshot, so an update from this state passes null as
                // the original info.
                _originalTransactionInfo = null;
                Account = Common.GetStandardAccount();
                Amount = 0;
                CategoryMonthBudget = null;
                Category = Common.GetStandardCategory();
                Recurrence = Common.GetStandardRecurrence();
                Note = String.Empty;
                Date = System.DateTime.Now;
                Goal = Common.GetStandardGoal();
                // A new transaction starts as an expense.
                TransactionType = (int)BudgetBox.Main.Enum.TransactionType.Expense;
                // A fresh GUID names the reminder, and SaveTransaction copies it into
                // ReminderReference, linking the stored transaction to any reminder scheduled for
                // it.
                Reminder reminder = new Reminder(Guid.NewGuid().ToString());
                reminder.Title = string.Empty;
                reminder.Content = string.Empty;
                reminder.NavigationUri = null;
                reminder.RecurrenceType = RecurrenceInterval.None;
                // Defaults to a window starting an hour ahead. Loaded at 10:00, BeginTime is 11:00
                // the same day and ExpirationTime is 11:00 the next day.
                reminder.BeginTime = DateTime.Now.AddHours(1);
                reminder.ExpirationTime = DateTime.Now.AddDays(1).AddHours(1);
                ReminderExtended = new ReminderExtended();
                // With occurrence None, SaveTransaction stores no reminder unless the page changes
                // the occurrence.
                ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.None;
                ReminderExtended.Reminder = reminder;
            }
        }

        /// <summary>
        /// Used when the page opens from a reminder.
        /// </summary>
        private void LoadTransaction(string reminderReference)
        {
            // There is no ID-0 branch here. A reference with no matching transaction sets
            // _loadedTransaction to null and leaves every other property unchanged.
            _loadedTransaction = _repository.GetTransactionByReminderReference(reminderReference);
            if (_loadedTransaction != null)
            {
                // Same filling and reminder matching as the ID overload, so a change to one body
                // belongs in both.
                _originalTransactionInfo = new OriginalTransactionInfo();
                _originalTransactionInfo.Amount = _loadedTransaction.Amount;
                _originalTransactionInfo.TransactionType = _loadedTransaction.TransactionType;
                _originalTransactionInfo.Goal = _loadedTransaction.Goal;
                _originalTransactionInfo.CategoryMonthBudget = _loadedTransaction.CategoryMonthBudget;
                Account = Common.GetStandardAccount();
                Amount = _loadedTransaction.Amount;
                Category = _loadedTransaction.Category;
                CategoryMonthBudget = _loadedTransaction.CategoryMonthBudget;
                Recurrence = _loadedTransaction.Recurrence;
                Note = _loadedTransaction.Note;
                Date = _loadedTransaction.Date;
                Goal = _loadedTransaction.Goal;
                TransactionType = _loadedTransaction.TransactionType;
                List<Reminder> reminders = _reminderRepository.GetReminders();

                ReminderExtended = new ReminderExtended();
                ReminderExtended.Reminder = reminders.Where(reminder => reminder.Name.Equals(_loadedTransaction.ReminderReference.ToString())).FirstOrDefault();
                if (ReminderExtended.Reminder == null)
                {
                    ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.None;
                    ReminderExtended.Reminder = new Reminder(_loadedTransaction.ReminderReference.ToString());
                    return;
                }
                if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.None)
                {
                    ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Once;
                }
                if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.Daily)
                {
                    ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Daily;
                }
                if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.Weekly)
                {
                    ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Weekly;
                }
                if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.Monthly)
                {
                    ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Monthly;
                }
                if (ReminderExtended.Reminder.RecurrenceType == RecurrenceInterval.Yearly)
                {
                    ReminderExtended.ReminderOccurance = ReminderOccuranceEnum.Yearly;
                }
            }
        }
        /// <summary>
        /// Uses the same occurrence-to-interval mapping as SaveTransaction, except that occurrence
        /// None deletes the reminder with this GUID name, so switching a reminder off removes it.
        /// </summary>
        private void UpdateTransaction(Transaction transaction)
        {
            transaction.ReminderReference = Guid.Parse(ReminderExtended.Reminder.Name);

            if (ReminderExtended.ReminderOccurance != ReminderOccuranceEnum.None)
            {
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Once)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.None;
                }
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Daily)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.Daily;
                }
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Weekly)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.Weekly;
                }
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Monthly)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.Monthly;
                }
                if (ReminderExtended.ReminderOccurance == ReminderOccuranceEnum.Yearly)
                {
                    ReminderExtended.Reminder.RecurrenceType = RecurrenceInterval.Yearly;
                }
                _reminderRepository.Save(ReminderExtended.Reminder);
            }
            else
            {                
                _reminderRepository.Delete(ReminderExtended.Reminder.Name);
            }
                // The ID comes from the loaded transaction rather than the passed object, so an
                // update needs a prior successful load.
                transaction.TransactionID = _loadedTransaction.TransactionID;
            // The snapshot gives the repository the stored values alongside the edited
            // transaction; it is null if the last load prepared a new one.
            _repository.Update(transaction, _originalTransactionInfo);
            SendNavigationRequestMessage(new Uri("/Views/TransactionsOverview.xaml", UriKind.Relative));
        }

        #endregion
    }
}
