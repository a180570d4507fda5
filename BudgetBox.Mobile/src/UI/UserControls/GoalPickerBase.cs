/*
 * A templated control that holds a Goal and, when its template button is clicked, navigates the
 * root frame to a goal picker page. Opening saves and clears the current page's in and out
 * transitions and subscribes to the frame's navigation events. The picker page receives the
 * current Value on arrival. Returning to the original page, or a stopped or failed navigation,
 * removes the handlers, restores the transitions and copies the page's Value back. While a picker
 * is open, _frame is non-null, and the other fields hold the state needed to undo the open.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
namespace BudgetBox.Mobile.UI.UserControls
{
    [TemplatePart(Name = BUTTONPARTNAME, Type = typeof(ButtonBase))]
    public class GoalPickerBase : Control
    {
        private const string BUTTONPARTNAME = "GoalPickerButton";

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(Goal), typeof(GoalPickerBase), new PropertyMetadata(null, OnValueChanged));
        private ButtonBase _goalPickerButton = null;
        private PhoneApplicationFrame _frame = null;
        private object _frameContentWhenOpened = null;
        private NavigationInTransition _savedNavigationInTransition = null;
        private NavigationOutTransition _savedNavigationOutTransition = null;
        private IGoalPickerPage _goalPickerPage = null;

        /// <summary>
        /// The previous button's handler is removed first, so applying a new template never leaves
        /// a handler on an old button or attaches it twice.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (null != _goalPickerButton)
            {
                _goalPickerButton.Click -= HandleButtonClick;
            }

            base.OnApplyTemplate();

            // If the template has no part with this name the result is null, and the picker cannot
            // be opened.
            _goalPickerButton = GetTemplateChild(BUTTONPARTNAME) as ButtonBase;

            if (null != _goalPickerButton)
            {
                _goalPickerButton.Click += HandleButtonClick;
            }
        }

        private void HandleButtonClick(object sender, RoutedEventArgs e)
        {
            OpenPickerPage();
        }

        private static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        public Goal Value
        {
            get { return (Goal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        private void OpenPickerPage()
        {
            // An open picker is left alone, so extra clicks do not navigate again or subscribe
            // twice.
            if (null == _frame)
            {
                _frame = Application.Current.RootVisual as PhoneApplicationFrame;

                if (null != _frame)
                {
                    // Kept so that the return navigation to this page can be told apart from the
                    // arrival at the picker page.
                    _frameContentWhenOpened = _frame.Content;
                    UIElement element = _frameContentWhenOpened as UIElement;

                    if (null != element)
                    {
                        // The transitions are cleared for the round trip and restored by
                        // ClosePickerPage.
                        _savedNavigationInTransition = TransitionService.GetNavigationInTransition(element);
                        TransitionService.SetNavigationInTransition(element, null);

                        _savedNavigationOutTransition = TransitionService.GetNavigationOutTransition(element);
                        TransitionService.SetNavigationOutTransition(element, null);
                    }

                    _frame.Navigated += HandleFrameNavigated;
                    _frame.NavigationStopped += HandleFrameNavigationStoppedOrFailed;
                    _frame.NavigationFailed += HandleFrameNavigationStoppedOrFailed;

                    _frame.Navigate(new Uri("/UserControls/GoalPicker/GoalPickerPage.xaml", UriKind.Relative));
                }
            }
        }

        /// <summary>
        /// Unsubscribes, restores the saved transitions and clears the open state. The chosen Goal
        /// is copied back only if a picker page was captured, so a failed navigation keeps the old
        /// Value.
        /// </summary>
        private void ClosePickerPage()
        {
            if (null != _frame)
            {
                _frame.Navigated -= HandleFrameNavigated;
                _frame.NavigationStopped -= HandleFrameNavigationStoppedOrFailed;
                _frame.NavigationFailed -= HandleFrameNavigationStoppedOrFailed;

                UIElement element = _frameContentWhenOpened as UIElement;

                if (null != element)
                {
                    TransitionService.SetNavigationInTransition(element, _savedNavigationInTransition);
                    _savedNavigationInTransition = null;

                    TransitionService.SetNavigationOutTransition(element, _savedNavigationOutTransition);
                    _savedNavigationOutTransition = null;
                }

                _frame = null;
                _frameContentWhenOpened = null;
            }

            if (null != _goalPickerPage)
            {
                Value = _goalPickerPage.Value;
                _goalPickerPage = null;
            }
        }

        private void HandleFrameNavigated(object sender, NavigationEventArgs e)
        {
            // Content equal to the page saved on open means the user came back; any other content
            // is checked once for IGoalPickerPage and given the current Value.
            if (e.Content == _frameContentWhenOpened)
            {
                ClosePickerPage();
            }
            else if (null == _goalPickerPage)
            {
                // If the page does not implement IGoalPickerPage the field stays null, and the
                // next navigation can still be captured.
                _goalPickerPage = e.Content as IGoalPickerPage;

                if (null != _goalPickerPage)
                {
                    _goalPickerPage.Value = Value;
                }
            }
        }

        private void HandleFrameNavigationStoppedOrFailed(object sender, EventArgs e)
        {
            ClosePickerPage();
        }
    }
}
