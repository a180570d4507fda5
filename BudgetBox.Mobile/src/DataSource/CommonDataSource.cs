/*
 * Supplies the fixed recurrence and category names offered for selection. Each property read
 * builds and returns a new List, so a caller may change its copy without affecting later reads.
 */
using System.Collections.Generic;

namespace BudgetBox.Mobile.DataSource
{
    public static class CommonDataSource
    {
        public static  List<string> Recurrences
        {
            get
            {
                List<string> recurrences = new List<string>();
                // The five recurrence names come back in this order, with None first.
                recurrences.Add("None");
                recurrences.Add("Daily");
                recurrences.Add("Weekly");
                recurrences.Add("Monthly");
                recurrences.Add("Yearly");
                return recurrences;
            }
        }

        public static List<string> Categories
        {
            get
            {
                List<string> categories = new List<string>();
                categories.Add("Varia");
                categories.Add("Car");
                categories.Add("House");
                categories.Add("Entertainment");
                categories.Add("Food");
                categories.Add("Sport");
                return categories;
            }
        }
     
    }
}
