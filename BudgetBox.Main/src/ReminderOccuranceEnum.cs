/*
 * Reminder recurrence choices; None, listed first, is the default zero value.
 */
namespace BudgetBox.Main
{
    public enum ReminderOccuranceEnum
    {
        None,
        Once,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }
}
