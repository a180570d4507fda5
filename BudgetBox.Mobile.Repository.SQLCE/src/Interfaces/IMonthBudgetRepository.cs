/*
 * Declares storage for monthly totals per account: list an account's months, fetch one month or
 * test whether it exists, insert, update, and apply a transaction with its original values in an
 * integer mode.
 */
using System;
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE.Interfaces
{
    public interface IMonthBudgetRepository
    {
        ObservableCollection<MonthBudget> GetAllMonthBudgets(Account account);
        MonthBudget GetMonthBudgetForMonthAndAccount(String month, Account account);
        void UpdateMonthBudgetWithTransaction(Transaction transaction, OriginalTransactionInfo originalTransactionInfo, int mode);
        void Insert(MonthBudget monthBudget);
        void Update(MonthBudget monthBudget);
        bool IsMonthBudgetPresent(Account account, String month);
    }
}
