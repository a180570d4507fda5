/*
 * Code-behind for the transactions page. It creates a TransactionsOverviewViewModel as its data
 * context and loads a month and its transactions when the page loads or the month arrows are
 * clicked. The Home and Add application bar buttons go to navigation commands, and a transaction
 * picked in any of the three lists opens the edit view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.Repository.SQLCE;
using GalaSoft.MvvmLight.Ioc;
using BudgetBox.Mobile.UI.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using BudgetBox.Main;




namespace BudgetBox.Mobile.UI.Views
  {
    public partial class TransactionsOverview : BaseView
    {
        /// <summary>
        /// Last transaction picked in any list; written only by the selection handler.
        /// </summary>
        private Transaction _selectedTransaction;

        public TransactionsOverview()
        {
            InitializeComponent();

            ViewModels.TransactionsOverviewViewModel transactionsOverviewViewModel = new TransactionsOverviewViewModel();
            DataContext = transactionsOverviewViewModel;


            // All three lists share one handler, which reads the selection from whichever list
            // raised the event.
            lstTransactions.SelectionChanged += new SelectionChangedEventHandler(lstTransactions_SelectionChanged);
            lstTransactionsWithReminders.SelectionChanged += new SelectionChangedEventHandler(lstTransactions_SelectionChanged);
            lstTransactionsWithRecurrence.SelectionChanged += new SelectionChangedEventHandler(lstTransactions_SelectionChanged);
        }

        private void BasePhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            TransactionsOverviewViewModel viewModel = DataContext as TransactionsOverviewViewModel;

            if (viewModel != null)
            {
                // The month command runs first and the transactions command second; the arrow
                // handlers keep the same order.
                viewModel.LoadCurrentMonthCommand.Execute(null);
                viewModel.GetAllTransactionsCommand.Execute(null);
                
            }
        }

        private void PreviousMonth_Click(object sender, RoutedEventArgs e)
        {
            TransactionsOverviewViewModel viewModel = DataContext as TransactionsOverviewViewModel;

            if (viewModel != null)
            {
                viewModel.LoadPreviousMonthCommand.Execute(null);
                viewModel.GetAllTransactionsCommand.Execute(null);

            }
        }

        private void NextMonth_Click(object sender, RoutedEventArgs e)
        {
            TransactionsOverviewViewModel viewModel = DataContext as TransactionsOverviewViewModel;

            if (viewModel != null)
            {
                viewModel.LoadNextMonthCommand.Execute(null);
                viewModel.GetAllTransactionsCommand.Execute(null);

            }
        }


        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            TransactionsOverviewViewModel viewModel = DataContext as TransactionsOverviewViewModel;



            if (viewModel != null)
            {
                // Captions are compared exactly; Home and Add are separate checks, and any other
                // caption does nothing.
                if (((ApplicationBarIconButton)sender).Text == "Home")
                {
                    viewModel.ShowMainMenuCommand.Execute(null);
                }

                if (((ApplicationBarIconButton)sender).Text == "Add")
                {
                    viewModel.ShowAddTransactionViewCommand.Execute(null);
                }
            }
        }

        private void lstTransactions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox SelectedList = sender as ListBox;
            // Only the selected item is used, and a cleared selection does nothing. Its
            // TransactionID is what the edit command receives.
            _selectedTransaction = SelectedList.SelectedItem as Transaction;

            TransactionsOverviewViewModel viewModel = DataContext as TransactionsOverviewViewModel;

            // A selection cleared to null, or an item that is not a Transaction, skips the
            // command; the list's selection is not reset, so picking the same item again raises no
            // new event.
            if (viewModel != null && _selectedTransaction != null)
            {
                viewModel.ShowEditTransactionViewCommand.Execute(_selectedTransaction.TransactionID);
            }

        }
    }
}
