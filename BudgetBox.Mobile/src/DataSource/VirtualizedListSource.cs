using System;
using System.Collections;
using System.Linq;

namespace BudgetBox.Mobile.DataSource
{
    /// <summary>
    /// A simple IList that allows the developper to define a number of items in the list 
    /// without causing to allocate one instance for each item. The class is implemented 
    /// to allocate instances based on the Index property, and even reuse the same instance
    /// for each item in the list.
    /// </summary>
    /// <typeparam name="T">The type of item cointaned in the VirtualizedList</typeparam>
    public class VirtualizedListSource<T> : IList
    {
        /// <summary>
        /// Reported as Count. Nothing is allocated per item, however large this grows.
        /// </summary>
        private int virtualCount;

        public VirtualizedListSource() :
            this(0)
        {
        }

        public VirtualizedListSource(int virtualCount)
        {
            this.virtualCount = virtualCount;
        }

        public int VirtualCount
        {
            get { return this.virtualCount; }
            set { this.virtualCount = value; }
        }

        public int Count
        {
            get { return this.virtualCount; }
        }

        /// <summary>
        /// Every read obtains an item through GetItemAt and stamps it with the requested index,
        /// which IndexOf later reads back. Writing throws.
        /// </summary>
        public object this[int index]
        {
            get
            {
                VirtualizedDataItem<T> item = this.GetItemAt(index);
                if (item != null)
                {
                    item.Index = index;
                    return item;
                }
                return default(T);
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Relies on the Index stamped by the indexer. Anything that is not a
        /// VirtualizedDataItem&lt;T&gt; gives -1.
        /// </summary>
        public int IndexOf(object value)
        {
            VirtualizedDataItem<T> item = value as VirtualizedDataItem<T>;
            return (item != null) ? item.Index : -1;
        }

        /// <summary>
        /// A DataItemNeeded handler may supply the item through args.Item. With no handler, or a
        /// null item, CreateDataItemInstance provides one.
        /// </summary>
        protected virtual VirtualizedDataItem<T> CreateDataItem(int index)
        {
            VirtualizedDataItem<T> item = null;
            EventHandler<VirtualizedDataItemEventArgs<T>> handler = this.DataItemNeeded;
            if (handler != null)
            {
                VirtualizedDataItemEventArgs<T> args =
                    new VirtualizedDataItemEventArgs<T>(null);
                handler(this, args);
                item = args.Item;
            }
            if (item == null)
            {
                item = CreateDataItemInstance();
            }
            return item;
        }

        protected virtual VirtualizedDataItem<T> CreateDataItemInstance()
        {
            // The default wraps default(T). Override to return a subclass or a shared instance.
            return new VirtualizedDataItem<T>(default(T));
        }

        protected virtual VirtualizedDataItem<T> GetItemAt(int index)
        {
            // The base creates an item on every call. Override to cache or reuse instances.
            return this.CreateDataItem(index);
        }

        // Explicit implementation of IList avoid using pure abstract methods
        // to implement __VirtualizedListSource<T>__ and makes the code cleaner

        #region IList Members

        int IList.Add(object value)
        {
            throw new NotImplementedException();
        }

        void IList.Clear()
        {
            throw new NotImplementedException();
        }

        bool IList.Contains(object value)
        {
            throw new NotImplementedException();
        }

        void IList.Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        bool IList.IsFixedSize
        {
            get { throw new NotImplementedException(); }
        }

        bool IList.IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        void IList.Remove(object value)
        {
            throw new NotImplementedException();
        }

        void IList.RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region ICollection Members

        void ICollection.CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        bool ICollection.IsSynchronized
        {
            get { throw new NotImplementedException(); }
        }

        object ICollection.SyncRoot
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumeration throws, and so do the mutating members. Callers must use Count and the
            // indexer from 0 to Count - 1.
            throw new NotImplementedException();
        }

        #endregion

        #region DataItemNeeeded Event

        /// <summary>
        /// Occurs when an item is retrieved from the VirtualizedListSource. 
        /// Add an handler to this event to implement the data storage strategy.
        /// </summary>
        public event EventHandler<VirtualizedDataItemEventArgs<T>> DataItemNeeded;

        #endregion
    }
}
