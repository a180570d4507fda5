/*
 * Data sources for looping date and time selectors. Each subclass computes the neighbouring value
 * one step before or after a given DateTime, either wrapping around within its field or returning
 * null where the list ends. The shared base wraps those values in DateTimeWrapper for GetNext and
 * GetPrevious, and raises SelectionChanged when the selected date actually changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Controls.Primitives;
using System.Windows.Controls.Primitives;


namespace BudgetBox.Mobile.UI.UserControls
{
    internal abstract class DataSource : ILoopingSelectorDataSource
    {
        private DateTimeWrapper _selectedItem;

        public object GetNext(object relativeTo)
        {
            DateTime? date = GetRelativeTo(((DateTimeWrapper)relativeTo).DateTime, 1);
            return date == null ? null : new DateTimeWrapper(date.Value);
        }

        public object GetPrevious(object relativeTo)
        {
            DateTime? date = GetRelativeTo(((DateTimeWrapper) relativeTo).DateTime, -1);
            return date == null ? null : new DateTimeWrapper(date.Value);
        }

        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (value != _selectedItem)
                {
                    DateTimeWrapper newValue = (DateTimeWrapper)value;
                    // A different wrapper holding the same DateTime is not treated as a change, so
                    // no event is raised for it.
                    if (newValue == null || _selectedItem == null || newValue.DateTime != _selectedItem.DateTime)
                    {
                        object oldValue = _selectedItem;
                        _selectedItem = newValue;
                        EventHandler<SelectionChangedEventArgs> handler = SelectionChanged;
                        if (handler != null)
                        {
                            handler(this, new SelectionChangedEventArgs(new[] { oldValue }, new[] { _selectedItem }));
                        }
                    }
                }
            }
        }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        protected abstract DateTime? GetRelativeTo(DateTime relativeDate, int delta);
    }

    internal class YearDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            // At year 1601 or 3000 no neighbour is returned, which ends the selector's list there.
            if (1601 == relativeDate.Year || 3000 == relativeDate.Year)
            {
                return null;
            }

            int year = relativeDate.Year + delta;
            // The day is clamped to the target month's length: stepping forward from February 29,
            // 2012 gives February 28, 2013.
            int days = Math.Min(relativeDate.Day, DateTime.DaysInMonth(year, relativeDate.Month));
            return new DateTime(year, relativeDate.Month, days, relativeDate.Hour, relativeDate.Minute, relativeDate.Second);
        }
    }

    internal class MonthDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            const int numMonths = 12;
            // Month wraps within 1 to 12 and the year is kept: December plus one is (12 + 12 - 1 +
            // 1) % 12 + 1 = 1, January minus one is 12.
            int month = (numMonths + relativeDate.Month - 1 + delta) % numMonths + 1;
            int days = Math.Min(relativeDate.Day, DateTime.DaysInMonth(relativeDate.Year, month));
            return new DateTime(relativeDate.Year, month, days, relativeDate.Hour, relativeDate.Minute, relativeDate.Second);
        }
    }

    internal class DayDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            int numDays = DateTime.DaysInMonth(relativeDate.Year, relativeDate.Month);
            // Day wraps within the current month: on January 31 plus one, (31 + 31 - 1 + 1) % 31 +
            // 1 = 1.
            int day = (numDays + relativeDate.Day - 1 + delta) % numDays + 1;
            return new DateTime(relativeDate.Year, relativeDate.Month, day, relativeDate.Hour, relativeDate.Minute, relativeDate.Second);
        }
    }

    internal class TwelveHourDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            const int numHours = 12;
            // Hour wraps within its own half of the day and the next step adds 12 back for
            // afternoon hours, so 23 plus one gives 36 % 12 = 0, then 12, and 0 minus one gives
            // 11; stepping never crosses between morning and afternoon.
            int hour = (numHours + relativeDate.Hour + delta) % numHours;
            hour += numHours <= relativeDate.Hour ? numHours : 0;
            return new DateTime(relativeDate.Year, relativeDate.Month, relativeDate.Day, hour, relativeDate.Minute, 0);
        }
    }

    internal class MinuteDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            const int numMinutes = 60;
            // Minute wraps within 0 to 59 and seconds are reset to zero, so 59 plus one gives 0
            // without changing the hour.
            int minute = (numMinutes + relativeDate.Minute + delta) % numMinutes;
            return new DateTime(relativeDate.Year, relativeDate.Month, relativeDate.Day, relativeDate.Hour, minute, 0);
        }
    }

    internal class AmPmDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            const int numHours = 24;
            // Each step moves by 12 hours, switching the half of the day: 9 plus one gives 21,
            // while 21 plus one gives 33, which is out of range and returns null, so the list has
            // only two entries.
            int hour = relativeDate.Hour + (delta * (numHours / 2));
            return (hour < 0 || numHours <= hour) ? null : (DateTime?)new DateTime(relativeDate.Year, relativeDate.Month, relativeDate.Day, hour, relativeDate.Minute, 0);
        }
    }

    internal class TwentyFourHourDataSource : DataSource
    {
        protected override DateTime? GetRelativeTo(DateTime relativeDate, int delta)
        {
            const int numHours = 24;
            // Hour wraps within 0 to 23 without changing the date: 23 plus one gives 0 on the same
            // day.
            int hour = (numHours + relativeDate.Hour + delta) % numHours;
            return new DateTime(relativeDate.Year, relativeDate.Month, relativeDate.Day, hour, relativeDate.Minute, 0);
        }
    }
}
