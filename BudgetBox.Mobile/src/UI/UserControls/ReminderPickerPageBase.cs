/*
 * Base page for editing a reminder. A generated ReminderPickerPage hands itself in through
 * InitializeReminderPickerPage, which hooks the application bar's DONE and CANCEL buttons. On DONE
 * the handler reads the date and time pickers, validates them unless the none option is chosen,
 * builds a new scheduler Reminder and its occurrence setting into Value, and navigates back.
 * CANCEL navigates back and leaves Value as it was. Value must already hold a reminder before
 * DONE, since its name is reused for the new one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Net.NetworkInformation;
using GalaSoft.MvvmLight.Messaging;

namespace BudgetBox.Mobile.UI.UserControls
{
    public class ReminderPickerPageBase : PhoneApplicationPage, IReminderPickerPage
    {
        private ReminderPickerPage _page;
        private Main.ReminderExtended _value;
        public ReminderPickerPageBase()
        {
        }

        /// <summary>
        /// Must run after the application bar exists; buttons are matched by their exact Text, so a
        /// button with any other caption gets no handler, and calling this twice adds the handlers
        /// twice.
        /// </summary>
        public void InitializeReminderPickerPage(ReminderPickerPage page)
        {
            _page = page;
            if (ApplicationBar != null)
            {
                foreach(object o in ApplicationBar.Buttons)
                {
                    IApplicationBarIconButton button = o as IApplicationBarIconButton;
                    if(button != null)
                    {
                        if(button.Text == "DONE")
                        {
                            button.Click += new EventHandler(HandleDoneButtonClick);
                        }
                        else if (button.Text == "CANCEL")
                        {
                            button.Click += new EventHandler(HandleCancelButtonClick);
                        }
                    }
                }
            }
        }

        public Main.ReminderExtended Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        void HandleDoneButtonClick(object sender, EventArgs e)
        {
            // Date parts come from the date picker and time parts from the time picker;
            // Value.Value throws if either picker holds no value.
            DateTime beginDateTime = new DateTime(_page.beginDatePicker.Value.Value.Year,
                        _page.beginDatePicker.Value.Value.Month, _page.beginDatePicker.Value.Value.Day,
                    _page.beginTimePicker.Value.Value.Hour, _page.beginTimePicker.Value.Value.Minute, _page.beginTimePicker.Value.Value.Second);

            DateTime endDateTime = new DateTime(_page.endDatePicker.Value.Value.Year,
                                    _page.endDatePicker.Value.Value.Month, _page.endDatePicker.Value.Value.Day,
                    _page.endTimePicker.Value.Value.Hour, _page.endTimePicker.Value.Value.Minute, _page.endTimePicker.Value.Value.Second);


            // Each of the following checks blocks saving only when the none option is known to be
            // unchecked; with none checked, or its state null, an empty title and past or reversed
            // dates pass through.
            if (_page.txtTitle.Text.Trim().Equals(string.Empty))
            {
                if(_page.noneRadioButton.IsChecked.HasValue && !_page.noneRadioButton.IsChecked.Value)
                {
                    MessageBox.Show("Please make sure that the title is filled in!", "Error", MessageBoxButton.OK);
                    return;
                }
            }

            // Compared with the local clock at the moment DONE is pressed.
            if (beginDateTime < DateTime.Now)
            {
                if (_page.noneRadioButton.IsChecked.HasValue && !_page.noneRadioButton.IsChecked.Value)
                {
                    MessageBox.Show("Please make sure that the begin date and time is in the future!", "Error", MessageBoxButton.OK);
                    return;
                }
            }

            if (endDateTime < beginDateTime)
            {
                if (_page.noneRadioButton.IsChecked.HasValue && !_page.noneRadioButton.IsChecked.Value)
                {
                    MessageBox.Show("Please make sure that the end date and time is bigger then the start date and time!", "Error", MessageBoxButton.OK);
                    return;
                }
            }

            // A fresh Reminder is built under the existing reminder's name rather than by editing
            // that object, and the begin and expiration times are read from the pickers again.
            Microsoft.Phone.Scheduler.Reminder reminder = new Microsoft.Phone.Scheduler.Reminder(Value.Reminder.Name);
            reminder.Title = _page.Title;
            reminder.Content = _page.Description;
            reminder.BeginTime = new DateTime(_page.beginDatePicker.Value.Value.Year,
                        _page.beginDatePicker.Value.Value.Month, _page.beginDatePicker.Value.Value.Day,
                    _page.beginTimePicker.Value.Value.Hour, _page.beginTimePicker.Value.Value.Minute, _page.beginTimePicker.Value.Value.Second);

            reminder.ExpirationTime = new DateTime(_page.endDatePicker.Value.Value.Year,
                                    _page.endDatePicker.Value.Value.Month, _page.endDatePicker.Value.Value.Day,
                    _page.endTimePicker.Value.Value.Hour, _page.endTimePicker.Value.Value.Minute, _page.endTimePicker.Value.Value.Second);

            // Carries the reminder name as the ReminderReference query value of the page opened
            // from the reminder.
            reminder.NavigationUri = new Uri("/Views/NewTransactionView.xaml?ReminderReference=" + Value.Reminder.Name, UriKind.RelativeOrAbsolute);

            Main.ReminderExtended extReminder = new Main.ReminderExtended();
            extReminder.Reminder = reminder;
            
            // The options are checked in the order none, daily, monthly, weekly, once; a later
            // checked one overwrites an earlier one, and if none is checked ReminderOccurance is
            // not set here.
            if (_page.noneRadioButton.IsChecked.HasValue && _page.noneRadioButton.IsChecked.Value)
            {
                extReminder.ReminderOccurance = Main.ReminderOccuranceEnum.None;
            }
            
            if (_page.dailyRadioButton.IsChecked.HasValue && _page.dailyRadioButton.IsChecked.Value)
            {
                extReminder.ReminderOccurance = Main.ReminderOccuranceEnum.Daily;
            }
            
            if (_page.monthlyRadioButton.IsChecked.HasValue && _page.monthlyRadioButton.IsChecked.Value)
            {
                extReminder.ReminderOccurance = Main.ReminderOccuranceEnum.Monthly;
            }
            
            if (_page.weeklyRadioButton.IsChecked.HasValue && _page.weeklyRadioButton.IsChecked.Value)
            {
                extReminder.ReminderOccurance = Main.ReminderOccuranceEnum.Weekly;
            }

            if (_page.onceRadioButton.IsChecked.HasValue && _page.onceRadioButton.IsChecked.Value)
            {
                extReminder.ReminderOccurance = Main.ReminderOccuranceEnum.Once;
            }

            // Value is replaced by the new object, not updated in place, before returning to the
            // previous page.
            Value = extReminder;
            NavigationService.GoBack();
        }

        void HandleCancelButtonClick(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }
    }
}
