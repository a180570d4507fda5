/*
 * Goals list page with a GoalsViewModel as its DataContext. Picking a goal runs the edit command
 * with that goal's ID, and the Home and Add app bar buttons run the main-view and add-goal
 * commands. Every navigation to the page runs GetAllGoalsCommand, so changes made on other pages
 * appear on return.
 */
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using BudgetBox.Mobile.UI;
using BudgetBox.Mobile.UI.ViewModels;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
namespace BudgetBox.Mobile.UI.Views
{
    public partial class GoalsView : BaseView
    {
        #region Private variables

        short _mode;
        long _selectedGoalID;
        Goal _selectedGoal;

        #endregion

        public GoalsView()
        {
            InitializeComponent();
            GoalsViewModel goalsViewModel = new GoalsViewModel();
            this.DataContext = goalsViewModel;

            this.lstGoals.SelectionChanged += new SelectionChangedEventHandler(lstGoals_SelectionChanged);
        }

        void lstGoals_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast gives null when the selection is cleared or the item is not a Goal, and the
            // guard below then skips navigation.
            _selectedGoal = ((ListBox)sender).SelectedItem as Goal;
            var vm = DataContext as GoalsViewModel;
            if (vm != null && _selectedGoal != null)
            {
                vm.ShowEditGoalViewCommand.Execute(_selectedGoal.GoalID);
            }
        }

        private void ApplicationBarIconButton_Click(object sender, System.EventArgs e)
        {
            var vm = DataContext as GoalsViewModel;
            if (vm != null)
            {
                // Buttons are told apart by their upper-cased text, so renaming a button in XAML
                // changes which command it runs, or stops it running any.
                if (((ApplicationBarIconButton)sender).Text.ToUpper().Equals("HOME"))
                {
                    vm.ShowMainViewCommand.Execute(null);
                }
                if (((ApplicationBarIconButton)sender).Text.ToUpper().Equals("ADD"))
                {
                    vm.ShowAddGoalViewCommand.Execute(null);
                }
            }
        }

        /// <summary>
        /// Goals are reloaded on every arrival, including coming back from the add and edit pages.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            var vm = DataContext as GoalsViewModel;
            if (vm != null)
            {
                vm.GetAllGoalsCommand.Execute(null);
            }
        }

        
    }
}
