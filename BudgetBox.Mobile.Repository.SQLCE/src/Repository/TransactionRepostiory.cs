/*
 * Stores, edits, deletes and queries transactions through a LINQ to SQL data context, and keeps
 * the related category-month budget, goal and month budget figures in step. Each write hands the
 * transaction to those three helper repositories, which share this context. Delete calls
 * SubmitChanges itself, while Insert and Update do not call it in this class. The queries return
 * ObservableCollections limited to one account and ordered newest first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using Microsoft.Phone.Scheduler;
using Mode = BudgetBox.Main.Enum.Mode;

namespace BudgetBox.Mobile.Repository.SQLCE.Repository
{
    public class TransactionRepostiory : ITransactionRepository
    {
        private BudgetBoxDataContext _ctx;
        private CategoryMonthBudgetRepository _categoryMonthBudgetRepository;
        private MonthBudgetRepository _monthBudgetRepository;
        private GoalRepository _goalRepository;

        /// <summary>
        /// All three helpers receive the same context, so whatever they change is tracked together
        /// with the transaction and written by the same SubmitChanges.
        /// </summary>
        public TransactionRepostiory(BudgetBoxDataContext context)
        {
            _ctx = context;
            _categoryMonthBudgetRepository = new CategoryMonthBudgetRepository(_ctx);
            _monthBudgetRepository = new MonthBudgetRepository(_ctx);
            _goalRepository = new GoalRepository(_ctx);
        }
        public void Insert(Transaction transaction)
        {
            // No original info is passed when adding. The category-month budget row returned here
            // is linked to the transaction before it is queued for insert.
            CategoryMonthBudget updatedCategoryMonthBudget = _categoryMonthBudgetRepository.UpdateCategoryMonthBudgetWithTransaction(transaction, null, (int)Mode.Add);
            _goalRepository.UpdateGoalWithTransaction(transaction, null, (int)Mode.Add);
            transaction.CategoryMonthBudget = updatedCategoryMonthBudget;
            _ctx.Transactions.InsertOnSubmit(transaction);
            _monthBudgetRepository.UpdateMonthBudgetWithTransaction(transaction, null, (int)Mode.Add);
        }

        public ObservableCollection<Transaction> GetAllTransactionsForMonth(string month, Account standardAccount)
        {
            // The month string is read as yyyyMM. The first four characters are parsed as the
            // year. Characters 4-5 are compared with the date's month padded to two digits, so
            // month 3 matches "03". A string shorter than six characters makes Substring throw.
            return new ObservableCollection<Transaction>(
                from t in _ctx.Transactions
                where Int32.Parse(month.Substring(0, 4)) == t.Date.Year
                    && month.Substring(4, 2).Equals(t.Date.Month.ToString().PadLeft(2, '0'))
                    && t.AccountID == standardAccount.AccountID
                orderby t.Date descending
                select t);
        }

        public void Delete(Transaction transaction)
        {
            // The tracked entity is looked up by ID, so the delete applies to the context's own
            // row and not to the instance passed in. FirstOrDefault yields null when no row
            // matches.
            var transactionToDelete =
                (from t in _ctx.Transactions
                 where t.TransactionID == transaction.TransactionID
                 select t).FirstOrDefault();

            // The helpers run in Delete mode while the row is still loaded, before DeleteOnSubmit.
            // The single SubmitChanges then writes the deletion and all helper changes together.
            _goalRepository.UpdateGoalWithTransaction(transactionToDelete, null, (int)Mode.Delete);
            _categoryMonthBudgetRepository.UpdateCategoryMonthBudgetWithTransaction(transactionToDelete, null, (int)Mode.Delete);
            _monthBudgetRepository.UpdateMonthBudgetWithTransaction(transactionToDelete, null, (int)Mode.Delete);

            _ctx.Transactions.DeleteOnSubmit(transactionToDelete);
            _ctx.SubmitChanges();
        }

        public Transaction GetTransactionByID(int transactionID)
        {
            var transaction =
                (from t in _ctx.Transactions
                 where t.TransactionID == transactionID
                 select t).FirstOrDefault();

            return transaction;
        }

        public void Update(Transaction transaction, OriginalTransactionInfo originalTransactionInfo)
        {
            var transactionToUpdate =
                (from t in _ctx.Transactions
                 where t.TransactionID == transaction.TransactionID
                 select t).FirstOrDefault();

            // Values are copied onto the tracked entity so the context records them as changes.
            // AccountID and ReminderReference are not copied.
            transactionToUpdate.Amount = transaction.Amount;
            transactionToUpdate.Date = transaction.Date;
            transactionToUpdate.Category = transaction.Category;
            transactionToUpdate.Goal = transaction.Goal;
            transactionToUpdate.Note = transaction.Note;
            transactionToUpdate.Recurrence = transaction.Recurrence;
            transactionToUpdate.TransactionType = transaction.TransactionType;
            transactionToUpdate.HandledRecurrenceUntilDate = transaction.HandledRecurrenceUntilDate;

            // The helpers receive the incoming object and originalTransactionInfo in Edit mode,
            // not the tracked entity.
            CategoryMonthBudget updatedCategoryMonthBudget = _categoryMonthBudgetRepository.UpdateCategoryMonthBudgetWithTransaction(transaction, originalTransactionInfo, (int)Mode.Edit);

            transactionToUpdate.CategoryMonthBudget = updatedCategoryMonthBudget;
            _goalRepository.UpdateGoalWithTransaction(transaction, originalTransactionInfo, (int)Mode.Edit);
            _monthBudgetRepository.UpdateMonthBudgetWithTransaction(transaction, originalTransactionInfo, (int)Mode.Edit);
        }


        public Transaction GetTransactionByReminderReference(string reminderReference)
        {
            var transaction =
                (from t in _ctx.Transactions
                 where t.ReminderReference != null && t.ReminderReference.ToString().Equals(reminderReference)
                 select t).FirstOrDefault();

            return transaction;

        }

        public ObservableCollection<Transaction> GetAllTransactionsWithReminder(Account standardAccount)
        {
            // The names of the scheduled reminders are collected into a list first. A transaction
            // matches when its ReminderReference text equals one of those names.
            var reminders = from r in new ReminderRepository().GetReminders() select r.Name;
            var remindersList = reminders.ToList();

            return new ObservableCollection<Transaction>(
         from t in _ctx.Transactions
         where remindersList.Contains(t.ReminderReference.ToString()) && t.AccountID == standardAccount.AccountID
         orderby t.Date descending
         select t);
        }

        public ObservableCollection<Transaction> GetAllTransactionsWithRecurrence(Account standardAccount)
        {

            return new ObservableCollection<Transaction>(
         from t in _ctx.Transactions
         where t.Recurrence != null && t.Recurrence.Standard == false && t.AccountID == standardAccount.AccountID
         orderby t.Date descending
         select t);
        }
    }
}
