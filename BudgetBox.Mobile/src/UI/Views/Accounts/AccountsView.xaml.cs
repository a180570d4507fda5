/*
 * Code-behind for the accounts page that hands every action to an AccountsViewModel set as its
 * DataContext. On Loaded it asks the view model to fetch all accounts. Choosing an account in the
 * list opens the editor for that account's ID. The HOME and ADD application bar buttons navigate
 * to the main page or to a blank account form.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI.ViewModels;

namespace BudgetBox.Mobile.UI.Views
{
    public partial class AccountsView : BaseView
    {
        Account _selectedAccount;

        public AccountsView()  
        {  
            InitializeComponent();
            var viewModel = new AccountsViewModel();
            
            // Handlers below cast DataContext back to AccountsViewModel and do nothing if it is
            // any other type.
            this.DataContext = viewModel;

            // Accounts are fetched on each Loaded, so returning to the page reloads the list from
            // the repository.
            Loaded += AccountsView_Loaded;

            lstAccounts.SelectionChanged += lstAccounts_SelectionChanged;
        }

        void lstAccounts_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A selection opens the edit page for the newly selected account; a cleared one does
            // nothing.
            _selectedAccount = (sender as ListBox).SelectedItem as Account;
            // Selection is not cleared afterward, so choosing the already selected account again
            // raises no event.
            var viewModel = DataContext as AccountsViewModel;
            if (viewModel != null && _selectedAccount != null)
            {
                //Show edit account
                viewModel.ShowEditAccountCommand.Execute(_selectedAccount.AccountID);
                
            }
        }

        void AccountsView_Loaded(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as AccountsViewModel;
            if (viewModel != null)
            {
                viewModel.GetAllAccountsCommand.Execute(null);

                
            }
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            var viewModel = DataContext as AccountsViewModel;
            if (viewModel != null)
            {
                // Button text is upper-cased before comparing, so Home and HOME are treated alike;
                // any other label does nothing.
                if (((ApplicationBarIconButton)sender).Text.ToUpper() == "HOME")
                {

                    viewModel.ShowMainViewCommand.Execute(null);
                }
                
                if (((ApplicationBarIconButton)sender).Text.ToUpper() == "ADD")
                {
                    viewModel.ShowAddAccountCommand.Execute(null);
                }
            }
        }
    }
}
