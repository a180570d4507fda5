/*
 * Code-behind for the page that adds or edits an account. On forward navigation, an ID in the
 * query string means edit that account, and no ID means add with ID 0. In both cases it records
 * the mode, sets the page title and has the NewAccountViewModel load the account. App-bar clicks,
 * told apart by label, then go home, cancel, or build an Account from the name and standard
 * inputs. That Account goes to the save or update command, depending on the recorded mode.
 */
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI.ViewModels;
using Microsoft.Phone.Shell;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace BudgetBox.Mobile.UI.Views
{
    public partial class NewAccountView : BaseView
    {
        /// <summary>
        /// Holds a BudgetBox.Main.Enum.Mode value (Add or Edit) cast to short, which decides whether Save inserts or updates.
        /// </summary>
        private short Mode;
        /// <summary>
        /// Holds zero in add mode; otherwise it holds the ID parsed from the query string.
        /// </summary>
        private int _selectedAccountID;

        public NewAccountView()
        {
            InitializeComponent();
            NewAccountViewModel newAccountViewModel = new NewAccountViewModel();
            this.DataContext = newAccountViewModel;

        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Skipping Back navigation keeps the typed values, the mode and the title from being
            // reset when the user returns to this page.
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back)
            {

                NewAccountViewModel newAccountViewModel = DataContext as NewAccountViewModel;


                if (NavigationContext.QueryString.ContainsKey("ID"))
                {
                    // Int32.Parse throws a FormatException for a non-numeric ID such as ID=abc,
                    // before the mode or title change.
                    _selectedAccountID = Int32.Parse(NavigationContext.QueryString["ID"]);
                    Mode = (short)BudgetBox.Main.Enum.Mode.Edit;
                    PageTitle.Text = "edit account";

                    if (newAccountViewModel != null)
                        newAccountViewModel.LoadAccountCommand.Execute(_selectedAccountID);
                }
                else
                {
                    _selectedAccountID = 0;
                    Mode = (short)BudgetBox.Main.Enum.Mode.Add;
                    PageTitle.Text = "add account ";

                    // In add mode the load command still runs, with ID 0.
                    if (newAccountViewModel != null)
                        newAccountViewModel.LoadAccountCommand.Execute(_selectedAccountID);
                }

            }



        }




        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            NewAccountViewModel newAccountViewModel = DataContext as NewAccountViewModel;
            Account account = null;

            if (newAccountViewModel != null)
            {
                if (((sender as ApplicationBarIconButton).Text.ToUpper() == "HOME"))
                {
                    newAccountViewModel.ShowMainViewCommand.Execute(null);
                }
                else if ((sender as ApplicationBarIconButton).Text.ToUpper() == "SAVE")
                {
                    account = Extract();

                    // Mode holds whatever OnNavigatedTo recorded. Each of the two checks compares
                    // it with one Mode member, so the Account goes to either the save command or
                    // the update command.
                    if (Mode == (short)BudgetBox.Main.Enum.Mode.Add)
                        newAccountViewModel.SaveAccountCommand.Execute(account);

                    if (Mode == (short)BudgetBox.Main.Enum.Mode.Edit)
                        newAccountViewModel.UpdateAccountCommand.Execute(account);
                    
                }

                else if ((sender as ApplicationBarIconButton).Text.ToUpper() == "CANCEL")
                {
                    newAccountViewModel.CancelEditAccountCommand.Execute(null);

                }
            }

        }


        /// <summary>
        /// Builds a new Account from the name and standard inputs only. Casting IsChecked to bool
        /// throws an InvalidOperationException if the checkbox is in its null, indeterminate state.
        /// </summary>
        private Account Extract()
        {
            var account = new Account()
            {
                AccountName = txtName.Text,
                Standard = (bool)chkStandard.IsChecked
            };

            return account;

        }   

    }
}
