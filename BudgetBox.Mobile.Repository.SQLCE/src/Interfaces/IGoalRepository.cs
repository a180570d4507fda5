/*
 * Declares goal storage: create, update, delete and lookup by ID. It also offers goal lists and
 * single-goal lookups that take the standard account, and an update that applies a transaction
 * with its original values in an integer mode.
 */
using System.Collections.ObjectModel;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE.Interfaces
{
    public interface IGoalRepository
    {
        void UpdateGoalWithTransaction(Transaction transaction, OriginalTransactionInfo originalTransaction, int mode);
        ObservableCollection<Goal> GetAllGoals(Account standardAccount);
        ObservableCollection<Goal> GetAllGoalsWithoudStandard(Account standardAccount);
        void Insert(Goal goal);
        void Update(Goal goal);
        void Delete(Goal goal);
        Goal GetGoal(Goal goal, Account standardAccount);
        Goal GetStandardGoal(Account standardAccount);
        Goal GetGoalByID(int goalID);
    }
}
