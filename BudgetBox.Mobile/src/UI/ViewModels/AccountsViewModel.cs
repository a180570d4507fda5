/*
 * View model for the accounts list page. It loads all accounts through a repository built on
 * App.context and exposes them as an observable collection. It offers commands that send
 * navigation request messages to the main page or the account editor. Nothing is loaded in the
 * constructor; the list stays empty until GetAllAccountsCommand is executed.
 */
using System;
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

namespace BudgetBox.Mobile.UI.ViewModels
{
    public class AccountsViewModel : BaseViewModel
    {
        #region Data Properties

        private IAccountRepository _repository;
        private ObservableCollection<Account> _accountsList;
        #endregion

        #region Constructor
        public AccountsViewModel()
        {
            _accountsList = new ObservableCollection<Account>();
            // App.context must already be assigned by App's constructor before this view model is
            // built.
            _repository = new AccountRepository(App.context);
        }
        #endregion

        #region View Properties

        /// <summary>
        /// The setter replaces the whole collection and raises AccountsList, so bindings switch to
        /// the new instance instead of receiving item changes.
        /// </summary>
        public ObservableCollection<Account> AccountsList
        {
            get { return _accountsList; }
            set
            {
                _accountsList = value;
                RaisePropertyChanged("AccountsList");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new RelayCommand, so commands are not shared between reads.
        /// </summary>
        public RelayCommand ShowMainViewCommand
        {
            get
            {
                return new RelayCommand(() => ShowMainMenu());
            }
        }

        public RelayCommand ShowAddAccountCommand
        {
            get
            {
                return new RelayCommand(() => ShowAddAccount());
            }
        }

        /// <summary>
        /// The parameter is the AccountID that ShowEditAccount puts into the page query string.
        /// </summary>
        public RelayCommand<Int32> ShowEditAccountCommand
        {
            get
            {
                return new RelayCommand<Int32>(accountID => ShowEditAccount(accountID));
            }
        }

        public RelayCommand GetAllAccountsCommand
        {
            get
            {
                return new RelayCommand(() => GetAllAccounts());
            }
        }
        #endregion

        #region Methods
        
        public void ShowMainMenu()
        {
            SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }

        private void ShowAddAccount()
        {
            SendNavigationRequestMessage(new Uri("/Views/Accounts/NewAccountView.xaml", UriKind.Relative));
        }

        private void ShowEditAccount(Int32 accountID)
        {
            // Example: accountID 5 navigates to /Views/Accounts/NewAccountView.xaml?ID=5, and the
            // same page serves both add and edit, depending on whether ID is present.
            SendNavigationRequestMessage(new Uri("/Views/Accounts/NewAccountView.xaml?ID=" + accountID, UriKind.Relative));
        }

        private void GetAllAccounts()
        {
            // Goes through the setter, so the view is notified of the freshly loaded collection.
            AccountsList = _repository.GetAllAccounts();
        }
        #endregion
    }
}
