using System;

namespace BudgetBox.Mobile.DataSource
{
    /// <summary>
    /// DateItem of a component
    /// </summary>
    public class DateItem : VirtualizedDataItem<DateTime>
    {

        #region Private member 
        /// <summary>
        /// Decides which part of the date counts for equality and hashing.
        /// </summary>
        private DateComponentType componentType;
        #endregion
        /// <summary>
        /// Creates an instnace of this <see cref="DateItem"/>
        /// </summary>
        /// <param name="value">DateTime</param>
        public DateItem(DateTime value, DateComponentType type)
            : base(value)
        {
            componentType = type;
        }


        /// <summary>
        /// Gets the component type 
        /// </summary>
        public DateComponentType ComponentType
        {
            get { return componentType; }
        }


        /// <summary>
        /// Gets the Named day Eg. Tuesday  
        /// </summary>
        public string NamedDay
        {
            get
            {
                // Names come from the current culture, so they follow the phone's language.
                return this.Value.ToString("dddd");
            }
        }
        /// <summary>
        /// Gets the day Eg. 24 
        /// </summary>
        public string Day
        {
            get
            {
                return this.Value.ToString("dd");
            }
        }

        /// <summary>
        /// Gets the month Eg. 03 
        /// </summary>
        public string Month
        {
            get
            {
                return this.Value.ToString("MM");
            }
        }

        /// <summary>
        /// Named month Eg.March 
        /// </summary>
        public string NamedMonth
        {
            get
            {
                return this.Value.ToString("MMMM");
            }
        }

        /// <summary>
        /// Gets the year Eg. 2010
        /// </summary>
        public string Year
        {
            get
            {
                return this.Value.ToString("yyyy");
            }
        }

        /// <summary>
        /// Gets if this year is a leap year 
        /// </summary>
        public string LeapYear
        {
            get
            {
                // Non-leap years give an empty string rather than null.
                return DateTime.IsLeapYear(this.Value.Year) ? "Leap year" : string.Empty;
            }
        }

        /// <summary>
        /// Gets the HashCode of the date component 
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes only the chosen part, consistent with Equals, so equal items always share a
            // hash.
            switch (componentType)
            {
                case DateComponentType.Day:
                    return this.Value.Day.GetHashCode();
                case DateComponentType.Month:
                    return this.Value.Month.GetHashCode();
                case DateComponentType.Year:
                    return this.Value.Year.GetHashCode();
                default:
                    return base.GetHashCode();
            }
        }

        /// <summary>
        /// Determines whether this equals to other item 
        /// </summary>
        public override bool Equals(object obj)
        {
            DateItem item = obj as DateItem;
            // Items of different component types are never equal, even when they hold the same
            // DateTime.
            if (item == null || item.componentType != this.componentType)
            {
                return false;
            }
            switch (this.componentType)
            {

                // Only the day number is compared, so day items for 5 March and 5 April are equal.
                case DateComponentType.Day:
                    return this.Value.Day == item.Value.Day;
                case DateComponentType.Month:
                    return this.Value.Month == item.Value.Month;
                case DateComponentType.Year:
                    return this.Value.Year == item.Value.Year;
                default:
                    return false;
            }
        }
    }
}
