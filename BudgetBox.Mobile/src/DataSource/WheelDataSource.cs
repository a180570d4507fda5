/*
 * A wheel list source that repeats a fixed list of logical items endlessly by wrapping indexes.
 * Items come from the constructor or are added later by subclasses through LogicalItems.
 */
using System.Collections.Generic;

namespace BudgetBox.Mobile.DataSource
{
    public class WheelDataSource<T> : VirtualizedListSource<T>
    {
        private List<VirtualizedDataItem<T>> logicalItems;
        public WheelDataSource()
        {
            logicalItems = new List<VirtualizedDataItem<T>>();
        }
        public WheelDataSource(IEnumerable<T> items)
            : this()
        {
            foreach (var item in items)
                logicalItems.Add(new VirtualizedDataItem<T>(item));
        }
        public int LogicalCount { get { return logicalItems.Count; } }

        protected IList<VirtualizedDataItem<T>> LogicalItems { get { return logicalItems; } }

        /// <summary>
        /// With 12 items, index 25 yields item 1; with no items the base class decides.
        /// </summary>
        protected override VirtualizedDataItem<T> GetItemAt(int index)
        {
            if (logicalItems.Count == 0)
                return base.GetItemAt(index);
            else
                return logicalItems[index % logicalItems.Count];
        }
    }
}
