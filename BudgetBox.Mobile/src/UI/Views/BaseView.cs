using System;
using Microsoft.Phone.Controls;
using GalaSoft.MvvmLight.Messaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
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
        }

        /// <summary>
        /// Only the page on screen follows navigation requests; a page left on the back stack
        /// subscribes again when it is shown once more.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Subscribe to message an navigate to given page
            Messenger.Default.Register<Uri>(this, "NavigationRequest", (uri) => { NavigationService.Navigate(uri); }); 
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            Messenger.Default.Unregister<Uri>(this);
        }
    }
}
