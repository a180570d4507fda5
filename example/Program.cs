// Does the phone's part of a start: creates the App, raises Launching and runs what MainView's
// Loaded handler runs, then prints what MainView binds.
using System;
using BudgetBox.Mobile.UI;
using BudgetBox.Mobile.UI.ViewModels;
using Microsoft.Phone.Shell;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            new App();
            PhoneApplicationService.Current.RaiseLaunching();

            MainViewModel viewModel = new MainViewModel();
            viewModel.LoadCurrentMonth();

            Console.WriteLine("Account:   " + viewModel.StandardAccount);
            Console.WriteLine("Month:     " + viewModel.MonthBudget.Description);
            Console.WriteLine("Budget:    " + viewModel.MonthBudget.Budget + ", remaining " + viewModel.BudgetRemaining);
            Console.WriteLine("Meter:     " + viewModel.Percentage);
            Console.WriteLine("Categories with a budget or spending this month: " + viewModel.CategoryListForCurrentMonth.Count);
            foreach (var row in viewModel.CategoryListForCurrentMonth)
            {
                Console.WriteLine("Category:  " + row.Category.CategoryName + " " + row.CategoryExpenseString + " " + row.CategoryPercentageString);
            }
        }
    }
}
