using System;
using System.ComponentModel;
using GalaSoft.MvvmLight.Messaging;

namespace BudgetBox.Mobile.UI.ViewModels
{
    /// <summary>
    /// Base ViewModel class that should be inherited by all ViewModels.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Event that is getting fired when a porperty has changed.
        /// </summary>
        public event PropertyChangedEventHandler _propertyChanged;


        /// <summary>
        /// Wrapping the event. When binding the application this event is used to get notified about property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // These accessors forward to the public field, which RaisePropertyChanged invokes.
            add
            {
                _propertyChanged += value;
            }

            remove
            {
                _propertyChanged -= value;
            }
        }


        /// <summary>
        /// Sends a navigation request to a registered view.
        /// </summary>
        /// <param name="uri">URI that contains the view information like view and its parameters.</param>
        protected void SendNavigationRequestMessage(Uri uri)
        {
            // The token must match the one BaseView registers with, or no page navigates.
            Messenger.Default.Send(uri, "NavigationRequest");
        }


        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
