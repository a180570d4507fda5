/*
 * Lists the standard account's goals for picking one: the constructor passes the list box to the
 * base class, and each time the page loads the list is refilled from the goal repository and the
 * current Value is selected.
 */
using Microsoft.Phone.Controls;
using System.Windows.Controls;
using System.Windows;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI.UserControls
{
    public partial class GoalPickerPage : GoalPickerPageBase
    {
        public GoalPickerPage()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(GoalPickerPage_Loaded);

            InitializeGoalPickerPage(lstGoals);
        }

        void GoalPickerPage_Loaded(object sender, RoutedEventArgs e)
        {
            lstGoals.ItemsSource = new GoalRepository(App.context).GetAllGoals(Common.GetStandardAccount());
            // The selection is set after ItemsSource so it is matched against the freshly loaded
            // goals.
            lstGoals.SelectedItem = Value;
        }
    }
}
