/*
 * Carries one VirtualizedDataItem<T> as the payload of an event; the constructor stores whatever
 * it is given, while later replacement through the Item setter must not be null.
 */
using System;

namespace BudgetBox.Mobile.DataSource
{
    public class VirtualizedDataItemEventArgs<T> : System.EventArgs
    {
        private VirtualizedDataItem<T> item;

        public VirtualizedDataItemEventArgs(VirtualizedDataItem<T> item)
        {
            this.item = item;
        }


        public VirtualizedDataItem<T> Item
        {
            get { return item; }
            set
            {
                // Only the setter checks for null, so an instance created with a null item still
                // returns null from Item.
                if (value == null)
                {
                    throw new ArgumentNullException("Item");
                }
                else
                {
                    item = value;
                }
            }

        }
    }
}
