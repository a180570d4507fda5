using System;

namespace BudgetBox.Mobile.DataSource
{
    /// <summary>
    /// A virtualized collection of days of a month
    /// </summary>
    public class DayDataSource : DateDataSource
    {
        /// <summary>
        /// Creates an instance of the <see cref="DayDataSource"/> 
        /// </summary>
        /// <param name="value">DateTime to create the data source</param>
        public DayDataSource(DateTime value)
            : base(value)
        {

        }

        /// <summary>
        /// Type of component date 
        /// </summary>
        public override DateComponentType ComponentType
        {
            get { return DateComponentType.Day; }
        }


        /// <summary>
        /// Fills the Datasource with days 
        /// </summary>
        protected override void Initialize(DateTime value)
        {
            // Holds one item per day of the given month, each at midnight.
            var data = LogicalItems;

            // The count depends on year and month: February 2012 gives 29 items and February 2013
            // gives 28.
            int totalNumberOfDays = DateTime.DaysInMonth(value.Year, value.Month);
            //Fills the logical items 
            for (int i = 1; i <= totalNumberOfDays; i++)
            {
                //creating each day of the month 
                DateTime day = new DateTime(value.Year, value.Month, i);
                //Add item to logical data
                data.Add(new DateItem(day, DateComponentType.Day));
            }

        }


    }
}
