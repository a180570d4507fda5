/*
 * View model behind the page for creating, editing or deleting a single goal, with Name and Amount
 * bound to the form. LoadGoal has to run first: a nonzero ID fills the form and remembers the
 * stored goal in _loadedGoal, and UpdateGoal and DeleteGoal take the row identity from it. ID 0
 * clears the form for a new goal, and SaveGoal inserts the goal under the standard account. Save,
 * update, delete and cancel each finish by asking for navigation back to the goals list.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.UI.ViewModels
{
    public class NewGoalViewModel : BaseViewModel
    {
        #region Properties

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public decimal Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                RaisePropertyChanged("Amount");
            }
        }
       
        #endregion

        #region Constructors

        public NewGoalViewModel()
        {
            _goalRepository = new GoalRepository(App.context);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new RelayCommand around the matching private
        /// method; the commands carry no state of their own.
        /// </summary>
        public RelayCommand<Goal> SaveGoalCommand
        {
            get
            {
                return new RelayCommand<Goal>((goal) => SaveGoal(goal));
            }
        }

        public RelayCommand<int> LoadGoalCommand
        {
            get
            {
                return new RelayCommand<int>((goalID) => LoadGoal(goalID));
            }
        }
        public RelayCommand CancelAddGoalCommand
        {
            get
            {
                return new RelayCommand(() => CancelAddGoal());
            }
        }

        public RelayCommand<Goal> DeleteGoalCommand
        {
            get
            {
                return new RelayCommand<Goal>((goal) => DeleteGoal(goal));
            }
        }

        public RelayCommand<Goal> UpdateGoalCommand
        {
            get
            {
                return new RelayCommand<Goal>((goal) => UpdateGoal(goal));
            }
        }
        public RelayCommand ShowMainMenuCommand
        {
            get
            {
                return new RelayCommand(() => ShowMainMenu());
            }
        }
        #endregion

        #region Functions

        /// <summary>
        /// The goal from the form holds the edited values. Its ID is overwritten with the loaded
        /// goal's, so the update hits the row that LoadGoal read. Its Savings is overwritten too,
        /// so the stored savings are carried over and cannot be changed from this form.
        /// </summary>
        private void UpdateGoal(Goal goal)
        {
            goal.GoalID = _loadedGoal.GoalID;
            goal.Savings = _loadedGoal.Savings;
            _goalRepository.Update(goal);
            SendNavigationRequestMessage(new Uri("/Views/GoalsView.xaml", UriKind.Relative));
        }

        /// <summary>
        /// Only the ID is copied from the loaded goal, so the delete acts on the row that LoadGoal
        /// read, whatever the incoming goal holds.
        /// </summary>
        private void DeleteGoal(Goal goal)
        {
            goal.GoalID = _loadedGoal.GoalID;
            _goalRepository.Delete(goal);
            SendNavigationRequestMessage(new Uri("/Views/GoalsView.xaml", UriKind.Relative));
        }

        /// <summary>
        /// A new goal has no account from the form, so it is tied to the standard account before
        /// the insert.
        /// </summary>
        private void SaveGoal(Goal goal)
        {
            goal.Account = Common.GetStandardAccount();
            _goalRepository.Insert(goal);
            SendNavigationRequestMessage(new Uri("/Views/GoalsView.xaml", UriKind.Relative));
        }

        private void ShowMainMenu()
        {
            SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }

        private void CancelAddGoal()
        {
            SendNavigationRequestMessage(new Uri("/Views/GoalsView.xaml", UriKind.Relative));
        }

        /// <summary>
        /// ID 0 is the new-goal case. It resets the bound fields so values from an earlier edit do
        /// not show up in the blank form.
        /// </summary>
        private void LoadGoal(int goalID)
        {
            if (goalID != 0)
            {
                _loadedGoal = _goalRepository.GetGoalByID(goalID);
                // If no goal has this ID, _loadedGoal becomes null and the bound fields keep
                // whatever they held before.
                if (_loadedGoal != null)
                {
                    Amount = _loadedGoal.Amount;
                    Name = _loadedGoal.GoalName;
                    _savings = _loadedGoal.Savings;
                }
            }
            else
            {
                Amount = 0;
                Name = string.Empty;
                _savings = 0;
            }
        }
        #endregion

        #region Private Variables

        private string _name;
        private decimal _amount;
        private GoalRepository _goalRepository;
        /// <summary>
        /// The goal read by the last LoadGoal with a nonzero ID; UpdateGoal and DeleteGoal depend
        /// on it.
        /// </summary>
        private Goal _loadedGoal;
        private decimal _savings;

        #endregion
    }

}
