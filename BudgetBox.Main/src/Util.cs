using System;

namespace BudgetBox.Main
{
    public static class Util
    {
        public static String GetCurrentMonthString()
        {
            // This month's key, year then month, e.g. March 2012 gives "201203".
            return DateTime.Now.Year + DateTime.Now.Month.ToString("00");
        }        
    }
}
