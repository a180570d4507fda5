/*
 * Code-behind for a page that adds, edits or deletes a transaction. On forward navigation, the
 * query string sets the mode: an ID or a reminder reference loads an existing transaction into the
 * NewTransactionViewModel that the constructor sets as DataContext, and otherwise ID 0 is loaded
 * for adding. Application bar clicks are routed by button text. Save and delete build a
 * Transaction from the input controls through Extract and pass it to the view-model command for
 * the stored mode. The back key first collapses an open amount panel, and otherwise runs the view
 * model's main-menu command.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.UI.ViewModels;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


namespace BudgetBox.Mobile.UI.Views
{
    /// <summary>
    /// A view class to add a new transaction to an account.
    /// </summary>
    public partial class NewTransactionView : BaseView
    {
        /// <summary>
        /// Add selects SaveTransactionCommand on save, Edit selects UpdateTransactionCommand.
        /// </summary>
        private short Mode;

        /// <summary>
        /// Holds the ID query value in edit mode and 0 in add mode, and is passed to
        /// LoadTransactionCommand.
        /// </summary>
        private int? _selectedTransactionID;

        /// <summary>
        /// Holds the ReminderReference query value when the page opens a transaction by its
        /// reminder.
        /// </summary>
        private string _reminderReference;


        /// <summary>
        /// Constructor
        /// </summary>
        public NewTransactionView()
        {
            InitializeComponent();

            // Assign new NewTransactionViewModel as DataContext to this view.
            NewTransactionViewModel viewModel = new NewTransactionViewModel();

            DataContext = viewModel;
        }


        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Returning with Back skips loading, so values already loaded or entered on this page
            // are not replaced.
            if (e.NavigationMode != NavigationMode.Back)
            {
                NewTransactionViewModel viewModel = DataContext as NewTransactionViewModel;

                // ID takes priority: if the query string has both ID and ReminderReference, only
                // ID is used.
                if (NavigationContext.QueryString.ContainsKey("ID"))
                {
                    // int.Parse throws FormatException when the ID value is not numeric.
                    _selectedTransactionID = int.Parse(NavigationContext.QueryString["ID"]);

                    // Edit mode makes save run UpdateTransactionCommand and enables the
                    // application bar button at index 3.
                    Mode = (short)BudgetBox.Main.Enum.Mode.Edit;
                    ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IsEnabled = true;

                    PageTitle.Text = "edit transaction";

                    if (viewModel != null)
                    {
                        viewModel.LoadTransactionCommand.Execute(_selectedTransactionID);
                    }
                }
                else if (NavigationContext.QueryString.ContainsKey("ReminderReference"))
                {
                    _reminderReference = NavigationContext.QueryString["ReminderReference"];

                    Mode = (short)BudgetBox.Main.Enum.Mode.Edit;
                    ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IsEnabled = true;
                    PageTitle.Text = "edit transaction";

                    if (viewModel != null)
                    {
                        viewModel.LoadTransactionCommandByReminderReference.Execute(_reminderReference);
                    }
                }
                else
                {
                    // Add mode still runs LoadTransactionCommand, passing ID 0.
                    _selectedTransactionID = 0;

                    Mode = (short)BudgetBox.Main.Enum.Mode.Add;
                    ((ApplicationBarIconButton)ApplicationBar.Buttons[3]).IsEnabled = false;

                    PageTitle.Text = "add transaction";

                    if (viewModel != null)
                    {
                        viewModel.LoadTransactionCommand.Execute(_selectedTransactionID);
                    }
                }
            }
        }


        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            NewTransactionViewModel viewModel = DataContext as NewTransactionViewModel;
            Transaction tran = null;

            if (viewModel != null)
            {
                // Button text is compared upper-cased, so "Save" and "save" both match. HOME has
                // its own if, so the SAVE/CANCEL/DELETE chain is still tested afterwards.
                if ((sender as ApplicationBarIconButton).Text.ToUpper() == "HOME")
                {
                    viewModel.ShowMainMenuCommand.Execute(null);
                }
                if ((sender as ApplicationBarIconButton).Text.ToUpper() == "SAVE")
                {
                    tran = Extract();

                    // The same Extract result goes to the insert or the update command, depending
                    // on Mode.
                    if (Mode == (short)BudgetBox.Main.Enum.Mode.Add)
                    {
                        viewModel.SaveTransactionCommand.Execute(tran);
                    }
                    if (Mode == (short)BudgetBox.Main.Enum.Mode.Edit)
                    {
                        viewModel.UpdateTransactionCommand.Execute(tran);
                    }
                }
                else if ((sender as ApplicationBarIconButton).Text.ToUpper() == "CANCEL")
                {
                    viewModel.CancelAddTransactionCommand.Execute(null);                    
                }
                else if ((sender as ApplicationBarIconButton).Text.ToUpper() == "DELETE")
                {
                    // Delete passes a Transaction freshly built from the controls.
                    tran = Extract();

                    viewModel.DeleteTransactionViewCommand.Execute(tran);                    
                }
            }
        }


        protected override void OnBackKeyPress(CancelEventArgs e)
        {
            // The amount panel counts as expanded only when its transform is at scale 1,1 and it
            // is visible.
            CompositeTransform t = AmountInput.RenderTransform as CompositeTransform;

            //goes back to transaction page if amount page is expanded
            if (t.ScaleX == 1 && t.ScaleY == 1 && AmountInput.Visibility == Visibility.Visible)
            {
                VisualStateManager.GoToState(this, "AmountInputCollapsed", true);

                // Cancelling keeps the page open, so this Back press only collapses the panel.
                e.Cancel = true;
            }
            else
            {
                NewTransactionViewModel viewModel = DataContext as NewTransactionViewModel;

                if (viewModel != null)
                {
                    // Here the back navigation is not cancelled, and the main-menu command runs as
                    // well.
                    viewModel.ShowMainMenuCommand.Execute(null);
                }
            }
        }


        private void TransactionTypeSwitch_Checked(object sender, RoutedEventArgs e)
        {
            // The content text is also the type marker: Extract reads "Expense" from it to choose
            // the transaction type.
            TransactionTypeSwitch.Content = "Income";
        }


        private void TransactionTypeSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            TransactionTypeSwitch.Content = "Expense";
        }


        private void btnSaveAmount_Click(object sender, RoutedEventArgs e)
        {
            // Copies the entered amount onto the set-amount button so it is shown on the page.
            btnSetAmount.Content = ucAmount.Amount;
        }


        private Transaction Extract()
        {
            Transaction tran = new Transaction();

            // The account always comes from Common.GetStandardAccount, not from a control on the
            // page.
            tran.Account = Common.GetStandardAccount();
            tran.Amount = ucAmount.Amount;
            // Reading .Value of the nullable date throws InvalidOperationException if no date is
            // set.
            tran.Date = ucDatePicker.Value.Value;
            tran.Category = ucCategoryPicker.Value;

            NewTransactionViewModel viewModel = DataContext as NewTransactionViewModel;                        
            // This is the only field taken from the view model rather than from a control.
            tran.CategoryMonthBudget = viewModel.CategoryMonthBudget;

            tran.Recurrence = ucRecurrencePicker.Value;
            tran.Goal = ucGoalPicker.Value;
            // The reminder's Name must be GUID text; otherwise Guid.Parse throws FormatException.
            tran.ReminderReference = Guid.Parse(ucReminderPicker.Value.Reminder.Name);
            

            // Any content other than exactly "Expense" yields Income.
            if (TransactionTypeSwitch.Content.Equals("Expense"))
            {                
                tran.TransactionType = (int)BudgetBox.Main.Enum.TransactionType.Expense;
            }
            else
            {
                tran.TransactionType = (int)BudgetBox.Main.Enum.TransactionType.Income;
            }

            tran.Note = txtNote.Text;

            return tran;
        }
    }
}
