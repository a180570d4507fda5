/*
 * Declares storage for phone scheduler reminders: save one, list all, and delete one by reference
 * string.
 */
using System;
using System.Collections.Generic;

using Microsoft.Phone.Scheduler;

namespace BudgetBox.Mobile.Repository.SQLCE.Interfaces
{
    public interface IReminderRepository
    {
        void Save(Reminder reminder);
        List<Reminder> GetReminders();
        void Delete(String reminderReference);
    }
}
