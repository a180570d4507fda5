// Stand-in: the phone's scheduler (Microsoft.Phone.Scheduler). Scheduled reminders are kept in a
// file in the isolated-storage folder, so they outlive a run as on the phone; nothing rings here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PhoneHost;

namespace Microsoft.Phone.Scheduler
{
    public enum RecurrenceInterval
    {
        None,
        Daily,
        Weekly,
        Monthly,
        EndOfMonth,
        Yearly
    }

    public abstract class ScheduledAction
    {
        protected ScheduledAction(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public DateTime BeginTime { get; set; }
        public DateTime ExpirationTime { get; set; }
    }

    public sealed class Reminder : ScheduledAction
    {
        public Reminder(string name) : base(name)
        {
        }

        public string Title { get; set; }
        public string Content { get; set; }
        public Uri NavigationUri { get; set; }
        public RecurrenceInterval RecurrenceType { get; set; }
    }

    public static class ScheduledActionService
    {
        private const string FileName = "ScheduledActions.json";

        /// <summary>
        /// Refuses a name already scheduled, a begin time already past and an expiry already past.
        /// </summary>
        public static void Add(ScheduledAction action)
        {
            List<Reminder> reminders = Load();
            if (reminders.Any(r => r.Name == action.Name))
            {
                throw new InvalidOperationException("BNS Error: The action with the same name already exists");
            }
            if (action.BeginTime < DateTime.Now)
            {
                throw new InvalidOperationException("BNS Error: The action's start time has passed when trying to create/update the request");
            }
            if (action.ExpirationTime < DateTime.Now)
            {
                throw new InvalidOperationException("BNS Error: The action request has expired");
            }
            // Only reminders can be added here; the phone's service also takes alarms and
            // background tasks, which this cast turns away with an InvalidCastException.
            reminders.Add((Reminder)action);
            Save(reminders);
        }

        public static ScheduledAction Find(string name)
        {
            return Load().FirstOrDefault(r => r.Name == name);
        }

        public static void Remove(string name)
        {
            List<Reminder> reminders = Load();
            if (reminders.RemoveAll(r => r.Name == name) == 0)
            {
                throw new InvalidOperationException("BNS Error: No action with this name is scheduled");
            }
            Save(reminders);
        }

        public static IEnumerable<T> GetActions<T>() where T : ScheduledAction
        {
            return Load().OfType<T>().ToList();
        }

        private static List<Reminder> Load()
        {
            string path = IsolatedStorageFolder.PathOf(FileName);
            if (!File.Exists(path))
            {
                return new List<Reminder>();
            }
            return JsonSerializer.Deserialize<List<StoredReminder>>(File.ReadAllText(path)).Select(s => s.ToReminder()).ToList();
        }

        private static void Save(List<Reminder> reminders)
        {
            File.WriteAllText(IsolatedStorageFolder.PathOf(FileName), JsonSerializer.Serialize(reminders.Select(StoredReminder.From)));
        }

        private sealed class StoredReminder
        {
            public string Name { get; set; }
            public DateTime BeginTime { get; set; }
            public DateTime ExpirationTime { get; set; }
            public string Title { get; set; }
            public string Content { get; set; }
            public string NavigationUri { get; set; }
            public RecurrenceInterval RecurrenceType { get; set; }

            public static StoredReminder From(Reminder r)
            {
                return new StoredReminder
                {
                    Name = r.Name, BeginTime = r.BeginTime, ExpirationTime = r.ExpirationTime, Title = r.Title,
                    Content = r.Content, NavigationUri = r.NavigationUri == null ? null : r.NavigationUri.OriginalString,
                    RecurrenceType = r.RecurrenceType
                };
            }

            public Reminder ToReminder()
            {
                return new Reminder(Name)
                {
                    BeginTime = BeginTime, ExpirationTime = ExpirationTime, Title = Title, Content = Content,
                    NavigationUri = NavigationUri == null ? null : new Uri(NavigationUri, UriKind.RelativeOrAbsolute),
                    RecurrenceType = RecurrenceType
                };
            }
        }
    }
}
