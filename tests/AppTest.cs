using System;
using System.Collections.Generic;
using System.IO;
using BudgetBox.Mobile.UI;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BudgetBox.Tests
{
    /// <summary>
    /// Each test starts the app as the phone does, on a fresh isolated-storage folder, and records
    /// the navigation requests the pages would follow.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "budgetbox-" + Guid.NewGuid());
        protected readonly List<string> Navigations = new List<string>();

        protected AppTest()
        {
            Environment.SetEnvironmentVariable("BUDGETBOX_ISOSTORE", Folder);
            new App();
            Messenger.Default.Register<Uri>(this, "NavigationRequest", uri => Navigations.Add(uri.OriginalString));
        }

        protected static string MonthKey(DateTime date)
        {
            return date.ToString("yyyyMM");
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(this);
            Directory.Delete(Folder, true);
        }
    }
}
