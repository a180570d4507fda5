/*
 * A templated control that shows a Recurrence value and edits it on a separate page. Clicking the
 * template's button navigates the root frame to the picker page, and from then on the frame's
 * navigation events drive the control. While the picker is open it holds the frame, the page that
 * was showing, and that page's navigation transitions, which it clears. When the picker page
 * arrives it is captured and given the current Value. When the frame lands back on the original
 * page, or navigation stops or fails, the handlers are detached, the transitions are restored and
 * the page's Value is copied back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI.UserControls
{
    /// <summary>
    /// The template must supply a ButtonBase with this name; if it is missing, the control still
    /// shows but has no way to open the picker.
    /// </summary>
    [TemplatePart(Name=BUTTONPARTNAME, Type=typeof(ButtonBase))]
    public class RecurrencePickerBase : Control
    {
        private const string BUTTONPARTNAME = "RecurrencePickerButton";

        private ButtonBase _recurrencePickerButton = null;
        /// <summary>
        /// Non-null only while a picker session is open; OpenPickerPage does nothing while it is
        /// set, so a second click can't start a second navigation.
        /// </summary>
        private PhoneApplicationFrame _frame = null;
        /// <summary>
        /// The page object on screen when the picker opened; a later Navigated event carrying this
        /// same object means the user has come back.
        /// </summary>
        private object _frameContentWhenOpened = null;
        /// <summary>
        /// Transitions taken off the original page when the picker opens and put back by
        /// ClosePickerPage.
        /// </summary>
        private NavigationInTransition _savedNavigationInTransition = null;
        private NavigationOutTransition _savedNavigationOutTransition = null;
        /// <summary>
        /// The picker page captured on navigation; its Value is copied into this control when the
        /// session closes.
        /// </summary>
        private IRecurrencePickerPage _recurrencePickerPage = null;


		public override void OnApplyTemplate()
		{
			// The old button is unhooked before the new template is searched, so a re-applied
			// template leaves no Click handler on a button that is no longer used.
			if (null != _recurrencePickerButton)
			{
				_recurrencePickerButton.Click -= HandleButtonClick;
			}

			base.OnApplyTemplate();

			_recurrencePickerButton = GetTemplateChild(BUTTONPARTNAME) as ButtonBase;
			if (null != _recurrencePickerButton)
			{
				_recurrencePickerButton.Click += HandleButtonClick;
			}
		}

		/// <summary>
		/// Handles the Click event for the buttons.
		/// </summary>
		/// <param name="sender">Button control that raised the event.</param>
		/// <param name="e">Event data for the event.</param>
		private void HandleButtonClick(object sender, RoutedEventArgs e)
		{
            OpenPickerPage();
		}

        /// <summary>
        /// Called when the Value property changes.
        /// </summary>
        /// <param name="o">Object where the value changed.</param>
        /// <param name="e">The event data for the DependencyPropertyChanged event.</param>
        private static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            (o as RecurrencePickerBase).OnValueChanged(e.OldValue as Recurrence, e.NewValue as Recurrence);
        }

        /// <summary>
        /// Provides derived classes an opportunity to handle changes to the Value property.
        /// </summary>
        /// <param name="oldValue">Old Value</param>
        /// <param name="newValue">New Value</param>
        private void OnValueChanged(Recurrence oldValue, Recurrence newValue)
        {
        }

        /// <summary>
        /// Defaults to null; each change goes through the static callback to the instance
        /// OnValueChanged, whose body is empty.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(Recurrence), typeof(RecurrencePickerBase), new PropertyMetadata(null, OnValueChanged));

        /// <summary>
        /// Gets or sets the recurrence value.
        /// </summary>
        public Recurrence Value
        {
            get { return (Recurrence)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void OpenPickerPage()
        {
            if (null == _frame)
            {
                // If the root visual is not a PhoneApplicationFrame, _frame stays null and the
                // click does nothing, but a later click tries again.
                _frame = Application.Current.RootVisual as PhoneApplicationFrame;
                if (_frame != null)
                {
                    _frameContentWhenOpened = _frame.Content;

                    UIElement uiElement = _frameContentWhenOpened as UIElement;
                    if (uiElement != null)
                    {
                        _savedNavigationInTransition = TransitionService.GetNavigationInTransition(uiElement);
                        // The current page's transitions are cleared here, and the saved copies
                        // are restored when the session closes.
                        TransitionService.SetNavigationInTransition(uiElement, null);

                        _savedNavigationOutTransition = TransitionService.GetNavigationOutTransition(uiElement);
                        TransitionService.SetNavigationOutTransition(uiElement, null);
                    }

                    // The handlers are attached before Navigate is called, so no event from this
                    // navigation can be missed.
                    _frame.Navigated += HandleFrameNavigated;
                    _frame.NavigationStopped += HandleFrameNavigationStoppedOrFailed;
                    _frame.NavigationFailed += HandleFrameNavigationStoppedOrFailed;
                    _frame.Navigate(new Uri("/UserControls/RecurrencePicker/RecurrencePickerPage.xaml", UriKind.Relative));
                }
            }
        }

        /// <summary>
        /// Reverses every step of OpenPickerPage and then copies the result back. Each part has its
        /// own null check, so it also runs cleanly after a stopped or failed navigation where no
        /// page was captured.
        /// </summary>
        private void ClosePickerPage()
        {
            if (null != _frame)
            {
                _frame.Navigated -= HandleFrameNavigated;
                _frame.NavigationStopped -= HandleFrameNavigationStoppedOrFailed;
                _frame.NavigationFailed -= HandleFrameNavigationStoppedOrFailed;

                UIElement uiElement = _frameContentWhenOpened as UIElement;
                if (uiElement != null)
                {
                    TransitionService.SetNavigationInTransition(uiElement, _savedNavigationInTransition);
                    _savedNavigationInTransition = null;

                    TransitionService.SetNavigationOutTransition(uiElement, _savedNavigationOutTransition);
                    _savedNavigationOutTransition = null;
                }

                _frame = null;
                _frameContentWhenOpened = null;
            }

            // Apply any changes from the picker page
            if (_recurrencePickerPage != null)
            {
                // Assigning Value raises the property-changed callback; if no page was captured,
                // Value keeps its old value.
                Value = _recurrencePickerPage.Value;

                _recurrencePickerPage = null;
            }
        }

        private void HandleFrameNavigated(object sender, NavigationEventArgs e)
        {
            // This is a reference comparison: only a return to the exact page object from the
            // moment of opening ends the session.
            if (e.Content == _frameContentWhenOpened)
            {
                ClosePickerPage();
            }
            else
            {
                // Capture the picker page when it's navigated to
                if (_recurrencePickerPage == null)
                {
                    // A page that does not implement IRecurrencePickerPage leaves the field null,
                    // so a later navigation can still capture one; once a page is set, later pages
                    // are ignored.
                    _recurrencePickerPage = e.Content as IRecurrencePickerPage;

                    if (_recurrencePickerPage != null)
                    {
                        // Initialize the picker page
                        _recurrencePickerPage.Value = Value;
                    }
                }
            }
        }

        /// <summary>
        /// A stopped or failed navigation also ends the session, restoring handlers and transitions
        /// even if the picker page never appeared.
        /// </summary>
        private void HandleFrameNavigationStoppedOrFailed(object sender, EventArgs e)
        {
            ClosePickerPage();
        }

    }

    /// <summary>
    /// Displays a recurrence pattern and allows editing patterns via a pop-up page. 
    /// </summary>
	public class RecurrencePicker : RecurrencePickerBase
    {
        /// <summary>
        /// Initializes a new instance of the RecurrencePicker class.
        /// </summary>
        public RecurrencePicker()
        {
            // Points the control at the RecurrencePicker style for its template.
            DefaultStyleKey = typeof(RecurrencePicker);
        }
	}
}
