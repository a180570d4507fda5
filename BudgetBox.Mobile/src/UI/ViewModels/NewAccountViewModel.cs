/*
 * Drives the page that creates or edits an account. LoadAccount fills Name and Standard from the
 * repository, or clears them for a new account. SaveAccount or UpdateAccount then writes the
 * account the view passes in and returns to the accounts list. Update relies on the account
 * remembered by the last successful load, so LoadAccount must run with a nonzero, existing ID
 * before UpdateAccountCommand executes.
 */
using System;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using GalaSoft.MvvmLight.Command;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.Repository.SQLCE;

namespace BudgetBox.Mobile.UI.ViewModels
{
    public class NewAccountViewModel : BaseViewModel
    {
        private AccountRepository _accountRepository;
        
        private string _name;
        /// <summary>
        /// Set only by LoadAccount; UpdateAccount takes the stored AccountID from it.
        /// </summary>
        private Account _loadedAccount;

        public bool _standard;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public bool Standard 
        {
            get 
            {
                return _standard;
            }
            set
            {
                _standard = value;
                RaisePropertyChanged("Standard");
            }
        }


        public NewAccountViewModel()
        {
            _accountRepository = new AccountRepository(App.context);
        }

        #region relay commands

        public RelayCommand ShowMainViewCommand
        {
            get
            {
                return new RelayCommand(() => ShowMainMenu());
            }
        }
        
        public RelayCommand CancelEditAccountCommand
        {
            get
            {
                return new RelayCommand(() => CancelEditAccount());
            }
        }

        public RelayCommand<Account> SaveAccountCommand
        {
            get
            {
                return new RelayCommand<Account>(delegate(Account account) { SaveAccount(account); });
            }
        }

        public RelayCommand<Account> UpdateAccountCommand
        {
            get
            {
                return new RelayCommand<Account>(delegate(Account account) { UpdateAccount(account); });
            }
        }
        public RelayCommand<int> LoadAccountCommand
        {
            get
            {
                return new RelayCommand<int>(delegate(int accountID) { LoadAccount(accountID); });
            }
        }
        #endregion

        /// <summary>
        /// An ID of 0 means a new account and resets both fields. A nonzero ID that the repository
        /// cannot find leaves Name and Standard as they were and sets _loadedAccount to null.
        /// </summary>
        private void LoadAccount(int accountID)
        {
            if (accountID != 0)
            {
                _loadedAccount = _accountRepository.GetAccountByID(accountID);
                if (_loadedAccount != null)
                {
                    Name = _loadedAccount.AccountName;
                    Standard = _loadedAccount.Standard;
                }
            }
            else
            {
                Name = string.Empty;
                Standard = false;
            }
        }

        public void ShowMainMenu()
        {
            SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }

        private void CancelEditAccount()
        {
            SendNavigationRequestMessage(new Uri("/Views/Accounts/AccountsView.xaml", UriKind.Relative));
        }

        private void UpdateAccount(Account account)
        {
            // The passed account's ID is replaced by the loaded one, so the view need not supply
            // it. This requires a prior successful LoadAccount, because _loadedAccount is
            // dereferenced without a check.
            account.AccountID = _loadedAccount.AccountID;
            _accountRepository.Update(account);
            SendNavigationRequestMessage(new Uri("/Views/Accounts/AccountsView.xaml", UriKind.Relative));
        }

        private void SaveAccount(Account account)
        {
            // Insert receives the current month string from Common alongside the account.
            _accountRepository.Insert(account, Common.GetCurrentMonthString());
            SendNavigationRequestMessage(new Uri("/Views/Accounts/AccountsView.xaml", UriKind.Relative));
        }
    }
}
