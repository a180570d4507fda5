/*
 * A templated control that holds a Category and, when its template button is clicked, navigates
 * the root frame to a category picker page. Opening saves and clears the current page's navigation
 * transitions, then listens to the frame's navigation events. When the picker page arrives it
 * receives the current Value. When the frame returns to the original page, or navigation stops or
 * fails, the handlers are removed, the transitions are restored and the page's Value is copied
 * back. The fields hold this open-picker state, and a non-null _frame marks a picker as open.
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
    public class CategoryPickerBase : Control
    {
        private const string BUTTONPARTNAME = "CategoryPickerButton";

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(Category), typeof(CategoryPickerBase), new PropertyMetadata(null, OnValueChanged));
        private ButtonBase _categoryPickerButton = null;
        private PhoneApplicationFrame _frame = null;
        private object _frameContentWhenOpened = null;
        private NavigationInTransition _savedNavigationInTransition = null;
        private NavigationOutTransition _savedNavigationOutTransition = null;
        private ICategoryPickerPage _categoryPickerPage = null;

        /// <summary>
        /// The old button is unhooked before the template is read again, so reapplying a template
        /// leaves no handler on a discarded button and never attaches two.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (null != _categoryPickerButton)
            {
                _categoryPickerButton.Click -= HandleButtonClick;
            }

            base.OnApplyTemplate();

            // A template without a part of this name yields null, and clicks then cannot open the
            // picker.
            _categoryPickerButton = GetTemplateChild(BUTTONPARTNAME) as ButtonBase;

            if (null != _categoryPickerButton)
            {
                _categoryPickerButton.Click += HandleButtonClick;
            }
        }

        private void HandleButtonClick(object sender, RoutedEventArgs e)
        {
            OpenPickerPage();
        }

        private static void OnValueChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        public Category Value
        {
            get { return (Category)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        private void OpenPickerPage()
        {
            // Does nothing while a picker is already open, so repeated clicks neither navigate
            // twice nor add duplicate frame handlers.
            if (null == _frame)
            {
                _frame = Application.Current.RootVisual as PhoneApplicationFrame;

                if (null != _frame)
                {
                    // The current content is remembered so that HandleFrameNavigated can recognize
                    // the return to this page.
                    _frameContentWhenOpened = _frame.Content;
                    UIElement element = _frameContentWhenOpened as UIElement;

                    if (null != element)
                    {
                        // Transitions are cleared for the trip to the picker and back;
                        // ClosePickerPage puts the saved ones back.
                        _savedNavigationInTransition = TransitionService.GetNavigationInTransition(element);
                        TransitionService.SetNavigationInTransition(element, null);

                        _savedNavigationOutTransition = TransitionService.GetNavigationOutTransition(element);
                        TransitionService.SetNavigationOutTransition(element, null);
                    }

                    _frame.Navigated += HandleFrameNavigated;
                    _frame.NavigationStopped += HandleFrameNavigationStoppedOrFailed;
                    _frame.NavigationFailed += HandleFrameNavigationStoppedOrFailed;

                    _frame.Navigate(new Uri("/UserControls/CategoryPicker/CategoryPickerPage.xaml", UriKind.Relative));
                }
            }
        }

        /// <summary>
        /// Reverses OpenPickerPage and ends the open state. The Value copy runs separately, so a
        /// picker page that was never reached leaves Value unchanged.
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

            if (null != _categoryPickerPage)
            {
                Value = _categoryPickerPage.Value;
                _categoryPickerPage = null;
            }
        }

        private void HandleFrameNavigated(object sender, NavigationEventArgs e)
        {
            // Arriving back at the content saved on open ends the picker; otherwise the first page
            // that implements ICategoryPickerPage is taken as the picker and seeded with the
            // current Value.
            if (e.Content == _frameContentWhenOpened)
            {
                ClosePickerPage();
            }
            else if (null == _categoryPickerPage)
            {
                // A page that does not implement the interface leaves the field null, so a later
                // navigation can still be captured.
                _categoryPickerPage = e.Content as ICategoryPickerPage;

                if (null != _categoryPickerPage)
                {
                    _categoryPickerPage.Value = Value;
                }
            }
        }

        private void HandleFrameNavigationStoppedOrFailed(object sender, EventArgs e)
        {
            ClosePickerPage();
        }
    }
}
