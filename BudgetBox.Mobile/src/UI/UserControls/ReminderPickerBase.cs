using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using BudgetBox.Main;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;

namespace BudgetBox.Mobile.UI.UserControls
{
    /// <summary>
    /// Opens a separate picker page through the root frame and copies the chosen reminder back into
    /// Value when the user returns.
    /// </summary>
    [TemplatePart(Name = BUTTONPARTNAME, Type = typeof(ButtonBase))]
    public class ReminderPickerBase : Control
    {
        /// <summary>
        /// Identify the Value dependency property
        /// </summary>
        /// <returns>Identifier for the Value dependency property</returns>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(ReminderExtended), typeof(ReminderPickerBase),
            new PropertyMetadata(null, OnValueChanged));

        /// <summary>
        /// Name of the Button
        /// </summary>
        private const string BUTTONPARTNAME = "ReminderPickerButton";

        /// <summary>
        /// Button used to open the picker page
        /// </summary>
        private ButtonBase _reminderPickerButton;

        /// <summary>
        /// Root frame
        /// </summary>
        private PhoneApplicationFrame _frame;

        /// <summary>
        /// Content of the root frame when the picker page was opened
        /// </summary>
        private object _frameContentWhenOpened;

        /// <summary>
        /// Preview navigation-in transition
        /// </summary>
        private NavigationInTransition _savedNavigationInTransition;

        /// <summary>
        /// Preview navigation-out transition
        /// </summary>
        private NavigationOutTransition _savedNavigationOutTransition;

        /// <summary>
        /// Open picker page
        /// </summary>
        private IReminderPickerPage _reminderPickerPage;

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Unhooks the previous template's button first so a re-applied template does not fire
            // the click twice.
            if (this._reminderPickerButton != null)
            {
                this._reminderPickerButton.Click -= this.HandleButtonClick;
            }

            base.OnApplyTemplate();

            this._reminderPickerButton = this.GetTemplateChild(
                BUTTONPARTNAME) as ButtonBase;

            if (this._reminderPickerButton != null)
            {
                this._reminderPickerButton.Click += this.HandleButtonClick;
            }
        }

        /// <summary>
        /// Responds to a click event by opening the picker page
        /// </summary>
        /// <param name="sender">The dependency object</param>
        /// <param name="e">Routed event arguments</param>
        private void HandleButtonClick(object sender, RoutedEventArgs e)
        {
            this.OpenPickerPage();
        }

        /// <summary>
        /// Invoked when the Value property changes.
        /// </summary>
        /// <param name="o">The dependency object.</param>
        /// <param name="e">Arguments for the PropertyChangedEvent</param>
        private static void OnValueChanged(DependencyObject o,
            DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Invoked when the Value property changes.
        /// </summary>
        /// <param name="oldValue">The old value of the Value property.</param>
        /// <param name="newValue">The new value of the Value property.</param>
        private void OnValueChanged(Reminder oldValue, Reminder newValue)
        {
        }

        /// <summary>
        /// Gets or sets the date reminder for this instance of the ReminderPicker class.
        /// </summary>
        /// <returns>A ReminderExtended object containing the Subject, Date and Note of the reminder.</returns>
        public ReminderExtended Value
        {
            get
            {
                return (ReminderExtended)this.GetValue(ValueProperty);
            }

            set
            {
                this.SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// Open the picker page
        /// </summary>
        private void OpenPickerPage()
        {
            // Does nothing while a picker is already open, because _frame is only cleared again in
            // ClosePickerPage.
            if (this._frame == null)
            {
                this._frame = Application.Current.RootVisual as PhoneApplicationFrame;

                if (this._frame != null)
                {
                    this._frameContentWhenOpened = this._frame.Content;

                    UIElement frameContent = this._frameContentWhenOpened as UIElement;

                    if (frameContent != null)
                    {
                        // Saves and clears the page's transitions so the jump to the picker is not
                        // animated; ClosePickerPage puts them back.
                        this._savedNavigationInTransition =
                            TransitionService.GetNavigationInTransition(frameContent);

                        TransitionService.SetNavigationInTransition(
                            frameContent, null);

                        this._savedNavigationOutTransition =
                            TransitionService.GetNavigationOutTransition(frameContent);

                        TransitionService.SetNavigationOutTransition(
                            frameContent, null);
                    }

                    // Hooked before Navigate so the navigation to the picker page itself is seen.
                    this._frame.Navigated += this.HandleFrameNavigated;

                    this._frame.NavigationStopped += this.HandleFrameNavigationStoppedOrFailed;
                    this._frame.NavigationFailed += this.HandleFrameNavigationStoppedOrFailed;

                    this._frame.Navigate(new Uri("/UserControls/ReminderPicker/ReminderPickerPage.xaml",
                            UriKind.Relative));
                }
            }
        }

        /// <summary>
        /// Close the picker page
        /// </summary>
        private void ClosePickerPage()
        {
            if (this._frame != null)
            {
                this._frame.Navigated -= this.HandleFrameNavigated;

                this._frame.NavigationStopped -= this.HandleFrameNavigationStoppedOrFailed;
                this._frame.NavigationFailed -= this.HandleFrameNavigationStoppedOrFailed;

                UIElement frameContent = this._frameContentWhenOpened as UIElement;

                if (frameContent != null)
                {
                    TransitionService.SetNavigationInTransition(
                        frameContent, this._savedNavigationInTransition);
                    this._savedNavigationInTransition = null;

                    TransitionService.SetNavigationOutTransition(
                        frameContent, this._savedNavigationOutTransition);
                    this._savedNavigationOutTransition = null;
                }

                this._frame = null;
                this._frameContentWhenOpened = null;
            }

            // Copies the picker's value back whenever the page was reached, even after stopped or
            // failed navigation.
            if (this._reminderPickerPage != null)
            {
                this.Value = this._reminderPickerPage.Value;

                this._reminderPickerPage = null;
            }
        }

        /// <summary>
        /// Responds to the root frame navigated event
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void HandleFrameNavigated(object sender, NavigationEventArgs e)
        {
            // Arriving back at the page that opened the picker means the user has left it, so
            // close and restore state.
            if (e.Content == this._frameContentWhenOpened)
            {
                this.ClosePickerPage();
            }
            else
            {
                // The first other page reached is taken as the picker and seeded with the current
                // value.
                if (this._reminderPickerPage == null)
                {
                    this._reminderPickerPage =
                        e.Content as IReminderPickerPage;

                    if (this._reminderPickerPage != null)
                    {
                        this._reminderPickerPage.Value = this.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Responds to the root frame navigation stopped and failed events
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="e">Arguments for the event</param>
        private void HandleFrameNavigationStoppedOrFailed(object sender, EventArgs e)
        {
            this.ClosePickerPage();
        }
    }
}
