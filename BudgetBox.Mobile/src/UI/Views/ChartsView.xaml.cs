/*
 * Code-behind for the charts page. It creates a ChartsViewModel as its data context and turns page
 * events into that view model's commands, loading the current month when the page loads and the
 * previous or next month on the arrow clicks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using BudgetBox.Mobile.UI.ViewModels;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using System.Windows.Navigation;
using BudgetBox.Main;

namespace BudgetBox.Mobile.UI.Views
{
    public partial class ChartsView : BaseView
    {
        public ChartsView()
        {
            InitializeComponent();
            ChartsViewModel viewModel = new ChartsViewModel();
            DataContext = viewModel;


        }


        /// <summary>
        /// The sender is cast to ApplicationBarIconButton and compared by its Text; only a button
        /// captioned Home does anything.
        /// </summary>
        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // Each handler re-reads DataContext, so if it is replaced by something other than a
            // ChartsViewModel the handlers do nothing.
            ChartsViewModel viewModel = DataContext as ChartsViewModel;

            if (viewModel != null)
            {
                if (((ApplicationBarIconButton)sender).Text == "Home")
                {
                    viewModel.ShowMainViewCommand.Execute(null);
                }

            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

        private void PreviousMonth_Click(object sender, RoutedEventArgs e)
        {
            ChartsViewModel viewModel = DataContext as ChartsViewModel;

            if (viewModel != null)
            {
                viewModel.LoadPreviousMonthCommand.Execute(null);
                
            }
        }

        private void NextMonth_Click(object sender, RoutedEventArgs e)
        {
            ChartsViewModel viewModel = DataContext as ChartsViewModel;

            if (viewModel != null)
            {
                viewModel.LoadNextMonthCommand.Execute(null);
                
            }
        }

        private void BaseView_Loaded(object sender, RoutedEventArgs e)
        {
            ChartsViewModel viewModel = DataContext as ChartsViewModel;

            if (viewModel != null)
            {
                // Runs on each Loaded event, so the current-month command runs again whenever the
                // page is loaded.
                viewModel.LoadCurrentMonthCommand.Execute(null);
                
            }

        }

        private void Chart_Loaded(object sender, RoutedEventArgs e)
        {

        }

    }
}
