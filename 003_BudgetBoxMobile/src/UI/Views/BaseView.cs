using System;
using Microsoft.Phone.Controls;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Shell;
using BudgetBox.Mobile.UI.ViewModels;

namespace BudgetBox.Mobile.UI.Views
{
    /// <summary>
    /// Every view should inherit from this class because it provides common functionality like, for example, navigating from one page to another.
    /// </summary>
    public class BaseView : PhoneApplicationPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BaseView()
        {
            // Subscribe to message an navigate to given page
            Messenger.Default.Register<Uri>(this, "NavigationRequest", (uri) => { NavigationService.Navigate(uri); }); 
        }
    }
}
