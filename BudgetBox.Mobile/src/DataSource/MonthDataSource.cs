/*
 * Supplies the month items of a date picker: for a given date it adds twelve items to
 * LogicalItems, one for each month of that date's year. Each item keeps the original day wherever
 * the month is long enough.
 */
using System;
using System.Linq;
using System.Windows;
using Microsoft.Phone.Controls;

namespace BudgetBox.Mobile.DataSource
{
    public class MonthDataSource : DateDataSource
    {
        public MonthDataSource(DateTime value)
            :
            base(value)
        { }

        public override DateComponentType ComponentType
        {
            get { return DateComponentType.Month; }
        }

        protected override void Initialize(DateTime value)
        {
            var items = LogicalItems;

            for (int month = 1; month <= 12; month++)
            {
                // The day is clamped to the month's length so that the DateTime constructor never
                // gets an invalid day; for example, 31 March gives 30 April and 28 or 29 February.
                var day = Math.Min(DateTime.DaysInMonth(value.Year, month), value.Day);
                var dateTime = new DateTime(value.Year, month, day);
                items.Add(new DateItem(dateTime, DateComponentType.Month));
            }
        }
    }
}
