/*
 * Pairs a scheduler Reminder with a recurrence choice, held as unchecked settable properties.
 */
namespace BudgetBox.Main
{
    using Microsoft.Phone.Scheduler;

    public class ReminderExtended
    {
        public Reminder Reminder
        {
            get;
            set;
        }

        public ReminderOccuranceEnum ReminderOccurance
        {
            get;
            set;
        }
    }
}
