using System;

namespace BudgetBox.Mobile.DataSource
{
    /// <summary>
    /// A virtualized collection of years   
    /// </summary>
    public class YearDataSource : DateDataSource
    {
        /// <summary>
        /// Creates an instance of the <see cref="YearDataSource"/>
        /// </summary>
        public YearDataSource(DateTime value)
            : base(value)
        {
            // One entry per year from 1 to 9999, the full year range of DateTime.
            VirtualCount = 9999;
        }

        /// <summary> 
        /// Type of date component 
        /// </summary>
        public override DateComponentType ComponentType
        {
            get { return DateComponentType.Year; }
        }

        /// <summary>
        /// Converts the value to its logical index 
        /// </summary>
        public override int FindLogicalIndex(DateTime value)
        {
            // Year 1 maps to index 0, so 2010 gives 2009. This must stay the inverse of GetItemAt.
            return value.Year - 1;
        }

        /// <summary>
        /// No intialization 
        /// </summary>
        protected override void Initialize(DateTime value)
        {
            //No initialization required
        }

        /// <summary>
        /// Gets the item at the logical index 
        /// </summary>
        protected override VirtualizedDataItem<DateTime> GetItemAt(int index)
        {
            // Index 2009 becomes 1 January 2010, matching FindLogicalIndex.
            index = index + 1;
            DateTime day = new DateTime(index, 1, 1);
            DateItem item = new DateItem(day, DateComponentType.Year);
            return item;
        }
    }
}
