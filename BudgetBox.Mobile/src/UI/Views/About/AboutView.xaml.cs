/*
 * Code-behind for the About page. It creates an AboutViewModel as its DataContext and routes
 * app-bar button clicks to that view model.
 */
using BudgetBox.Mobile.UI.ViewModels;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace BudgetBox.Mobile.UI.Views
{
    public partial class AboutView : BaseView
    {
        public AboutView()
        {
            InitializeComponent();
            AboutViewModel aboutViewModel = new AboutViewModel();
            this.DataContext = aboutViewModel;
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            AboutViewModel aboutViewModel = DataContext as AboutViewModel;

            if (aboutViewModel != null)
            {
                // Buttons are told apart by their label text, and ToUpper makes the match
                // case-insensitive. Only a button labelled Home triggers navigation; every other
                // label is ignored.
                if (((sender as ApplicationBarIconButton).Text.ToUpper().Equals("HOME")))
                {
                    aboutViewModel.ShowMainViewCommand.Execute(null);
                }
            }
        }
    }
}
