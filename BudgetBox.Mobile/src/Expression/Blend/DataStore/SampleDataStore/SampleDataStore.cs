/*
 * Keeps one Category value shared by every SampleDataStore instance: each store forwards its
 * Category getter and setter to a static global storage object. That storage weakly tracks every
 * store that finished loading and fans out change notifications to all of them. While a store
 * loads its XAML resource, the storage accepts assigned values only if no store has registered
 * yet. The first store's loaded values therefore become the shared state, and later stores cannot
 * overwrite it while they load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Expression.Blend.DataStore.SampleDataStore
{
    public class SampleDataStoreGlobalStorage
    {
        /// <summary>
        /// Created by the static constructor, so every SampleDataStore reads and writes this same
        /// instance.
        /// </summary>
        public static SampleDataStoreGlobalStorage Singleton;
        /// <summary>
        /// Weak references let registered stores be collected; entries for collected stores stay in
        /// the list and are skipped when notifying.
        /// </summary>
        private List<WeakReference> registrar;
        public bool Loading { get; set; }
            private string _Category = string.Empty;
        
        
        public SampleDataStoreGlobalStorage()
        {
            registrar = new List<WeakReference>();
        }

        static SampleDataStoreGlobalStorage()
        {
            Singleton = new SampleDataStoreGlobalStorage();
        }
        public void Register(DataStore.SampleDataStore.SampleDataStore dataStore)
        {
            registrar.Add(new WeakReference(dataStore));
        }

        public void OnPropertyChanged(string property)
        {
            // A store whose Target is null has been collected and gets no notification; each live
            // store raises its own PropertyChanged so its bindings refresh.
            foreach (WeakReference dataStoreWeak in registrar)
            {
                DataStore.SampleDataStore.SampleDataStore dataStore = (DataStore.SampleDataStore.SampleDataStore)dataStoreWeak.Target;
                if (dataStore != null)
                {
                    dataStore.FirePropertyChanged(property);
                }
            }
        }

        public bool AssignementAllowed
        {
            get
            {
                // True outside a load, or during the first store's load while nothing is
                // registered yet. While a second store loads, the count is 1 and Loading is true,
                // so assignments from its resource are dropped.
                return ! Loading || registrar.Count == 0;
            }
        }

        public string Category
        {
            get
            {
                return _Category;
            }
            set
            {
                // A rejected assignment returns silently, with no exception and no notification.
                if (! AssignementAllowed) return;
                // Equal values raise nothing, so rewriting the current category causes no refresh.
                if (_Category != value)
                {
                    _Category = value;
                    OnPropertyChanged("Category");
                }
            }
        }

    }
    
    public class SampleDataStore : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void FirePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }


        /// <summary>
        /// Copies nothing; if no handler is attached, the change is ignored.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this,new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _Category = string.Empty;
        
        
        public SampleDataStore()
        {
            try
            {
                Uri resourceLocater = new System.Uri("/BudgetBox.Mobile.UI;component/DataStore/SampleDataStore/SampleDataStore.xaml", System.UriKind.Relative);
                // If the resource stream cannot be found, the store stays unregistered and gets no
                // change notifications, but its Category still reads the shared value.
                if (Application.GetResourceStream(resourceLocater) != null)
                {
                   // Loading must be true while LoadComponent assigns properties so
                   // AssignementAllowed can filter them, and false before Register so that later
                   // assignments are accepted.
                   SampleDataStoreGlobalStorage.Singleton.Loading = true;
                   Application.LoadComponent(this, resourceLocater);
                   SampleDataStoreGlobalStorage.Singleton.Loading = false;
                   SampleDataStoreGlobalStorage.Singleton.Register(this);
                }
            }  catch  {
                // Resets the flag so that a failed load does not block all later Category
                // assignments; the store is not registered in this case.
                SampleDataStoreGlobalStorage.Singleton.Loading = false;
            }
        }        

        /// <summary>
        /// Reads and writes go straight to the shared storage, so a change made through any store
        /// is visible through all of them.
        /// </summary>
        public string Category
        {
            get
            {
                return SampleDataStoreGlobalStorage.Singleton.Category;
            }
            set
            {
                SampleDataStoreGlobalStorage.Singleton.Category = value;
            }
        }
    }
}
