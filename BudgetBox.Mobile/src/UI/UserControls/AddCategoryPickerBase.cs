/*
 * Templated control that opens a separate category-picker page when its template button is
 * clicked. OnApplyTemplate wires the button to OpenPickerPage, which records the frame's current
 * page, turns off that page's navigation transitions and navigates to the picker page. Frame
 * events then call ClosePickerPage once the frame returns to the recorded page, or when navigation
 * stops or fails. ClosePickerPage restores the transitions and clears the shared fields so the
 * picker can open again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;


namespace BudgetBox.Mobile.UI.UserControls
{
    /// <summary>
    /// Declares the named template part that OnApplyTemplate looks up; a template without it leaves
    /// the control with no clickable button.
    /// </summary>
    [TemplatePart(Name = BUTTONPARTNAME, Type = typeof(ButtonBase))]
    public class AddCategoryPickerBase : Control
    {
        private const string BUTTONPARTNAME = "AddCategoryPickerButton";
        private ButtonBase _addCategoryPickerButton;
        private PhoneApplicationFrame _frame;
        private object _frameContentWhenOpened;
        private NavigationInTransition _savedNavigationInTransition;
        private NavigationOutTransition _savedNavigationOutTransition;

        public override void OnApplyTemplate()
        {
            // Unhooks the button from a previous template first, so reapplying a template does not
            // leave the old button wired or add a second Click handler.
            if (_addCategoryPickerButton != null)
            {
                _addCategoryPickerButton.Click -= HandleButtonClick;
            }

            base.OnApplyTemplate();

            _addCategoryPickerButton = GetTemplateChild(BUTTONPARTNAME) as ButtonBase;

            if (_addCategoryPickerButton != null)
            {
                _addCategoryPickerButton.Click += HandleButtonClick;
            }
        }

        private void HandleButtonClick(object sender, RoutedEventArgs e)
        {
            OpenPickerPage();
        }

        private static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        private void OpenPickerPage()
        {
            // A non-null frame means the picker page is already open, so a second click before it
            // closes does nothing.
            if (_frame == null)
            {
                // If the root visual is not a PhoneApplicationFrame, _frame stays null and no
                // navigation happens.
                _frame = Application.Current.RootVisual as PhoneApplicationFrame;

                if (_frame != null)
                {
                    _frameContentWhenOpened = _frame.Content;

                    var content = _frameContentWhenOpened as UIElement;

                    if (content != null)
                    {
                        // The page's transitions are saved before being cleared so ClosePickerPage
                        // can put them back.
                        _savedNavigationInTransition = TransitionService.GetNavigationInTransition(content);
                        TransitionService.SetNavigationInTransition(content, null);

                        _savedNavigationOutTransition = TransitionService.GetNavigationOutTransition(content);
                        TransitionService.SetNavigationOutTransition(content, null);
                    }

                    _frame.Navigated += HandleFrameNavigated;
                    _frame.NavigationStopped += HandleFrameNavigationStoppedOrFailed;
                    _frame.NavigationFailed += HandleFrameNavigationStoppedOrFailed;

                    _frame.Navigate(new Uri("/UserControls/AddCategoryPicker/AddCategoryPickerPage.xaml", UriKind.Relative));
                }
            }
        }

        private void ClosePickerPage()
        {
            if (_frame != null)
            {
                _frame.Navigated -= HandleFrameNavigated;
                _frame.NavigationStopped -= HandleFrameNavigationStoppedOrFailed;
                _frame.NavigationFailed -= HandleFrameNavigationStoppedOrFailed;

                var content = _frameContentWhenOpened as UIElement;
                if (content != null)
                {
                    TransitionService.SetNavigationInTransition(content, _savedNavigationInTransition);
                    _savedNavigationInTransition = null;

                    TransitionService.SetNavigationOutTransition(content, _savedNavigationOutTransition);
                    _savedNavigationOutTransition = null;
                }

                // Clearing _frame is what lets OpenPickerPage run again.
                _frame = null;
                _frameContentWhenOpened = null;
            }
        }

        private void HandleFrameNavigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Only the return to the page that was showing when the picker opened counts as
            // closing; the navigation to the picker page itself carries different content.
            if (e.Content == _frameContentWhenOpened)
            {
                ClosePickerPage();
            }
        }

        private void HandleFrameNavigationStoppedOrFailed(object sender, EventArgs e)
        {
            ClosePickerPage();
        }
    }
}
