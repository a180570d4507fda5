/*
 * Supplies the items for a wheel that shows one date component, chosen by ComponentType. The
 * constructor stores the date, sets VirtualCount to 1, then calls the subclass's Initialize, which
 * runs before any subclass constructor body and is where LogicalItems get filled.
 */
using System;

namespace BudgetBox.Mobile.DataSource
{
    public abstract class DateDataSource : WheelDataSource<DateTime>
    {
        public abstract DateComponentType ComponentType { get; }

        DateTime value;
        protected abstract void Initialize(DateTime value);
        public DateDataSource(DateTime value)
        {
            this.value = value;
            VirtualCount = 1;
            Initialize(value);
        }
        public DateTime Value { get { return this.value; } }

        public virtual int FindLogicalIndex(DateTime value)
        {
            // Only the chosen component is compared, so with Month a date in March matches the
            // first March item of any year; no match gives -1.
            for (int i = 0; i < LogicalItems.Count; i++)
                switch (ComponentType)
                {
                    case DateComponentType.Day:
                        if ((LogicalItems[i] as DateItem).Value.Day == value.Day)
                            return i;
                        break;
                    case DateComponentType.Month:
                        if ((LogicalItems[i] as DateItem).Value.Month == value.Month)
                            return i;
                        break;
                    case DateComponentType.Year:
                        if ((LogicalItems[i] as DateItem).Value.Year == value.Year)
                            return i;
                        break;
                }
            return -1;
        }
    }

}
