/*
 * Checks the looping date wheels: each source wraps a raw index into its logical range to build a
 * DateItem, and maps a date back to a zero-based position.
 */
using System;
using BudgetBox.Mobile.DataSource;
using Xunit;

namespace BudgetBox.Tests
{
    public class DataSourceTests
    {
        [Fact]
        public void DayWheelHoldsTheMonthsDaysAndWrapsAround()
        {
            DayDataSource days = new DayDataSource(new DateTime(2024, 2, 10));

            Assert.Equal(29, days.LogicalCount);
            // Index 30 wraps past the 29 days to position 1, the 2nd of February 2024.
            DateItem item = (DateItem)days[30];
            Assert.Equal(new DateTime(2024, 2, 2), item.Value);
            Assert.Equal(30, days.IndexOf(item));
            // Only the day counts: 15 minus 1 gives 14.
            Assert.Equal(14, days.FindLogicalIndex(new DateTime(2023, 7, 15)));
            Assert.Equal(28, new DayDataSource(new DateTime(2023, 2, 1)).LogicalCount);
        }

        [Fact]
        public void MonthAndYearWheelsKeepTheDayWithinTheMonth()
        {
            MonthDataSource months = new MonthDataSource(new DateTime(2023, 1, 31));
            Assert.Equal(12, months.LogicalCount);
            // Index 13 wraps to February, where day 31 is clamped to the 28th.
            Assert.Equal(new DateTime(2023, 2, 28), ((DateItem)months[13]).Value);
            Assert.Equal(11, months.FindLogicalIndex(new DateTime(2000, 12, 1)));

            YearDataSource years = new YearDataSource(new DateTime(2010, 5, 5));
            Assert.Equal(9999, years.Count);
            // The index is the year minus 1, so the 9999 entries span years 1 to 9999.
            Assert.Equal(2009, years.FindLogicalIndex(new DateTime(2010, 1, 1)));
            Assert.Equal("2010", ((DateItem)years[2009]).Year);
        }
    }
}
