/*
 * Backs a page for editing a reminder, with the page acting as its own DataContext. Its title,
 * description, begin time and end time are properties that raise PropertyChanged on every set. The
 * constructor seeds the times five and thirty-five minutes ahead. On each forward navigation it
 * copies the inherited Value's reminder into those properties, or blanks the text when the
 * occurrence is None, and then checks the radio button that matches the occurrence. Arriving by
 * back navigation leaves everything as it was.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System;
using System.ComponentModel;
using BudgetBox.Main;

namespace BudgetBox.Mobile.UI.UserControls
{
    public partial class ReminderPickerPage : ReminderPickerPageBase, INotifyPropertyChanged
    {
        DateTime _beginDate;
        DateTime _endDate;
        string _title;
        string _description;

        public DateTime BeginDate { get { return _beginDate; } set { _beginDate = value; RaisePropertyChanged("BeginDate"); } }
        public DateTime EndDate { get { return _endDate; } set { _endDate = value; RaisePropertyChanged("EndDate"); } }
        public string Title { get { return _title; } set { _title = value; RaisePropertyChanged("Title"); } }
        public string Description { get { return _description; } set { _description = value; RaisePropertyChanged("Description"); } }

        public ReminderPickerPage()
        {
            InitializeComponent();
            InitializeReminderPickerPage(this);

            // The defaults give a window of about thirty minutes that starts five minutes from
            // now. DateTime.Now is read twice, so the gap can differ by the ticks that pass
            // between the two reads.
            BeginDate = DateTime.Now.AddMinutes(5);
            EndDate = DateTime.Now.AddMinutes(35);
            DataContext = this;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // Skipping Back navigation keeps any edits made before leaving for another page, so
            // Value does not overwrite them.
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back)
            {
                ReminderExtended reminder = Value;
                // For None, the Reminder object is not read at all, and the begin and end dates
                // keep whatever they already held.
                if (reminder.ReminderOccurance != ReminderOccuranceEnum.None)
                {
                    Title = reminder.Reminder.Title;
                    Description = reminder.Reminder.Content;
                    BeginDate = reminder.Reminder.BeginTime;
                    EndDate = reminder.Reminder.ExpirationTime;

                }
                else
                {
                    Title = string.Empty;
                    Description = string.Empty;
                }

                //deal with recurrance
                if (reminder.ReminderOccurance == ReminderOccuranceEnum.None)
                    noneRadioButton.IsChecked = true;
                if (reminder.ReminderOccurance == ReminderOccuranceEnum.Once)
                    onceRadioButton.IsChecked = true;
                if (reminder.ReminderOccurance == ReminderOccuranceEnum.Daily)
                    dailyRadioButton.IsChecked = true;
                if (reminder.ReminderOccurance == ReminderOccuranceEnum.Weekly)
                    weeklyRadioButton.IsChecked = true;
                if (reminder.ReminderOccurance == ReminderOccuranceEnum.Monthly)
                    monthlyRadioButton.IsChecked = true;
            }

        }

        /// <summary>
        /// This field-like event holds the handlers; PropertyChanged forwards add and remove to it,
        /// and RaisePropertyChanged invokes it.
        /// </summary>
        public event PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Does nothing when no handler is attached, so setters called before binding are harmless.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
