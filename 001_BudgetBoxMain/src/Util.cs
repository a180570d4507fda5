using System;

namespace BudgetBox.Main
{
    public static class Util
    {
        public static String GetCurrentMonthString()
        {
            // Always returns the fixed key "201111", year then month, not today's date.
            String dateTest = "201111";
            return dateTest;
        }        
    }
}
