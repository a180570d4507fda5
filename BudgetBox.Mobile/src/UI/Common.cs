/*
 * Static helpers for the UI. Each Get call builds a new repository on the shared App.context to
 * fetch the default goal, category, recurrence or account. GetCurrentMonthString formats today's
 * year and month as a six-digit key.
 */
using System;
using System.Windows;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI
{
    public static class Common
    {
        public static string CurrentMonth { get; set; }

        public static Goal GetStandardGoal()
        {
            // Looks up the standard account first, so this one call opens two repositories.
            return new GoalRepository(App.context).GetStandardGoal(GetStandardAccount());
        }

        public static Category GetStandardCategory()
        {
            return new CategoryRepository(App.context).GetStandardCategory();
        }

        public static Recurrence GetStandardRecurrence()
        {
            return new RecurrenceRepository(App.context).GetStandardRecurrence();
        }

        public static Account GetStandardAccount()
        {
            return new AccountRepository(App.context).GetStandardAccount();
        }

        public static string GetCurrentMonthString()
        {
            string month = "";

            month = DateTime.Now.Year.ToString();
            // Months below 10 get a leading zero to keep the yyyyMM shape, e.g. March 2024 gives
            // "2024" + "0" + "3" = "202403".
            if (DateTime.Now.Month < 10)
            {
                month = month + "0" + DateTime.Now.Month.ToString();
            }
            else
            {
                month = month + DateTime.Now.Month.ToString();
            }
            return month;
        }
    }
}
