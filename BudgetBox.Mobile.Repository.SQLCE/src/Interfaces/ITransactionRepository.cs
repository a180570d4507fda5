/*
 * Declares transaction storage: insert, delete, update together with the transaction's original
 * values, and look up by ID or by reminder reference. It also has three listings that each take
 * the standard account, and one of them also takes a month string.
 */
using System;
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE.Interfaces
{
    public interface ITransactionRepository
    {
        void Insert(Transaction transaction);
        void Delete(Transaction transaction);
        void Update(Transaction transaction, OriginalTransactionInfo originalTransactionInfo);
        Transaction GetTransactionByID(int transactionID);
        Transaction GetTransactionByReminderReference(String reminderReference);
        ObservableCollection<Transaction> GetAllTransactionsForMonth(String month, Account standardAccount);
        ObservableCollection<Transaction> GetAllTransactionsWithReminder(Account standardAccount);
        ObservableCollection<Transaction> GetAllTransactionsWithRecurrence(Account standardAccount);
    }
}
