/*
 * Keeps phone reminders in the system scheduler instead of the database, looking each one up by
 * its name. Save replaces any reminder already stored under the same name. When the scheduler
 * rejects a begin time, Save moves the time forward and adds the reminder again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using Microsoft.Phone.Scheduler;
namespace BudgetBox.Mobile.Repository.SQLCE.Repository
{
    public class ReminderRepository : IReminderRepository
    {
        public void Save(Reminder reminder)
        {
            try
            {
                // Add fails for a name that is already registered, so removing the old action
                // first lets Save overwrite it.
                Delete(reminder.Name);
                ScheduledActionService.Add(reminder); 
            }
            catch (System.InvalidOperationException err) 

            {
                if (err.Message.Contains
                  ("BNS Error: The action's start time has passed when trying to create/update the request"))

                    // Handling code to deal with the error goes here. 
                {

                    // The requested start has already passed, so the reminder is moved to one
                    // minute from now, for example 10:00 becomes 10:01, and added again.
                    reminder.BeginTime = DateTime.Now.AddMinutes(1);
                    ScheduledActionService.Add(reminder); 
                }

                if (err.Message.Contains
                  ("BNS Error: The action request has expired"))

                // Handling code to deal with the error goes here. 
                {

                    // For an expired request the reminder is pushed one hour ahead before it is
                    // added again.
                    reminder.BeginTime = DateTime.Now.AddHours(1);
                    ScheduledActionService.Add(reminder);
                }
              }
        }

        public void Delete(string reminderReference)
        {
            // Checking with Find first means a name that isn't registered is skipped instead of
            // passed to Remove.
            if (ScheduledActionService.Find(reminderReference) != null)
            {
                ScheduledActionService.Remove(reminderReference); 
            }
        }

        public List<Reminder> GetReminders()
        {
            // Note, we are only retrieving reminders.
            return ScheduledActionService.GetActions<Reminder>() as List<Reminder>;
        }
    }
}
