/*
 * Gives the About screen a command that asks for navigation to the main view through the base view
 * model's navigation message. The getter builds a new RelayCommand on every read.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Windows;

namespace BudgetBox.Mobile.UI.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {

       
        public RelayCommand ShowMainViewCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ShowMainMenu();
                         
                }
                );
            }
        }

        public void ShowMainMenu()
        { 
            this.SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }
      
    }
}
