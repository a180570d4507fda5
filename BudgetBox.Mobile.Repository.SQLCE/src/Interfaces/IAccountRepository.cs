/*
 * Declares the account store: insert with a month string, list all, update, and fetch the standard
 * account or one by ID.
 */
using System;
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE.Interfaces
{
    public interface IAccountRepository
    {
        void Insert(Account account, String currentMonth);
        ObservableCollection<Account> GetAllAccounts();
        void Update(Account account);
        Account GetStandardAccount();
        Account GetAccountByID(int accountID);
    }
}
