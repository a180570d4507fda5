/*
 * Lists goals, adds them and opens them for editing. GetAllGoals asks the goal repository for
 * goals, passing the standard account, and assigns the result through GoalsList so bound views are
 * notified. SaveGoal inserts a goal under the standard account. The remaining commands request
 * navigation to the main page or the goal-editing page. The repository is built once in the
 * constructor on the shared App.context.
 */
using System;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Repository;
using GalaSoft.MvvmLight.Command;

namespace BudgetBox.Mobile.UI.ViewModels
{
    public class GoalsViewModel : BaseViewModel
    {
        private ObservableCollection<Goal> _goalsList;
        private IGoalRepository _goalRepository;
        private decimal _amount;
        private string _name;
        public GoalsViewModel()
        {
            // Starts as an empty collection, so bindings see a non-null list before
            // GetAllGoalsCommand runs.
            _goalsList = new ObservableCollection<Goal>();
            _goalRepository = new GoalRepository(App.context);
        }

        public  ObservableCollection<Goal> GoalsList
        {
            get
            {
                return _goalsList;
            }
            set
            {
                _goalsList = value;
               
                RaisePropertyChanged("GoalsList");
            }
        }

        public decimal Amount
        {
            get
            {
                return _amount;
            }
            set
            {
                _amount = value;
                RaisePropertyChanged("Amount");
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }


        #region commands
        /// <summary>
        /// Each read of a command property builds a new RelayCommand and nothing is cached, so
        /// bindings that re-read the property receive distinct instances.
        /// </summary>
        public RelayCommand GetAllGoalsCommand
        {
            get
            {
                return new RelayCommand(() => GetAllGoals());
            }
        }

        public RelayCommand ShowMainViewCommand
        {
            get
            {
                return new RelayCommand(() => ShowMainMenu());
            }
        }

        public RelayCommand<Goal> SaveGoalCommand
        {
            get
            {
                return new RelayCommand<Goal>(delegate(Goal goal) { SaveGoal(goal); });
            }
        }

        public RelayCommand ShowAddGoalViewCommand
        {
            get
            {
                return new RelayCommand(() => ShowAddGoalView());
            }
        }
        public RelayCommand<int> ShowEditGoalViewCommand
        {
            get
            {
                return new RelayCommand<int>(delegate(int goalID) { ShowEditGoalView(goalID); });
            }
        } 
        #endregion

        #region private methods
        private void SaveGoal(Goal goal)
        {
            // The account is overwritten whatever the view set, so every goal saved here belongs
            // to the standard account.
            goal.Account = Common.GetStandardAccount();
            _goalRepository.Insert(goal);
        }

        private void GetAllGoals()
        {
            // Assigning through the property rather than the field raises the GoalsList
            // notification that refreshes bound lists.
            GoalsList = _goalRepository.GetAllGoalsWithoudStandard(Common.GetStandardAccount());
        }

        public void ShowMainMenu()
        {
            SendNavigationRequestMessage(new Uri("/Views/MainView.xaml", UriKind.Relative));
        }

        private void ShowAddGoalView()
        {
            SendNavigationRequestMessage(new Uri("/Views/NewGoalView.xaml", UriKind.Relative));
        }

        private void ShowEditGoalView(int goalID)
        {
            // The goal ID travels as the ID query parameter, so goal 7 gives
            // /Views/NewGoalView.xaml?ID=7. The add command opens the same page without the
            // parameter.
            SendNavigationRequestMessage(new Uri("/Views/NewGoalView.xaml?ID=" + goalID,  UriKind.Relative));
        }
        #endregion
    }
}
