/*
 * Reads and writes Goal rows through one LINQ to SQL data context passed in at construction, with
 * most lookups scoped to an account ID. UpdateGoalWithTransaction moves a goal's Savings by a
 * transaction amount according to an integer mode, creating the goal through Insert when no match
 * exists. Insert, Update and Delete each call SubmitChanges themselves, so every call commits on
 * its own.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Linq;
using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using Mode = BudgetBox.Main.Enum.Mode;

namespace BudgetBox.Mobile.Repository.SQLCE.Repository
{
    public class GoalRepository : IGoalRepository
    {
        private BudgetBoxDataContext _ctx;

        public GoalRepository(BudgetBoxDataContext context)
        {
            _ctx = context;
        }

        /// <summary>
        /// Mode.Add is a new transaction, Mode.Edit an edit and Mode.Delete a delete. Any other
        /// value changes no savings but still submits.
        /// </summary>
        public void UpdateGoalWithTransaction(Transaction transaction, OriginalTransactionInfo originalTransaction, int mode)
        {
            // The match needs both Goal.Equals on the transaction's goal and the same account ID;
            // FirstOrDefault yields null when nothing matches.
            var goal = _ctx.Goals.Where(goal1 => goal1.Equals(transaction.Goal) && goal1.Account.AccountID == transaction.Account.AccountID).FirstOrDefault();

            if (goal == null)
            {
                //when the goal is not existing => insert
                goal = new Goal { GoalName = transaction.Goal.GoalName, Amount = transaction.Amount, Account = transaction.Account };
                // Insert submits at once, so the new goal is stored before the savings change
                // below, which is saved by the final SubmitChanges.
                Insert(goal);
            }

            // new transaction
            if (mode == (int)Mode.Add)
            {
                goal.Savings += transaction.Amount;
            }
            // deleted transaction
            if (mode == (int)Mode.Delete)
            {
                goal.Savings -= transaction.Amount;
            }

            // edited transaction
            if (mode == (int)Mode.Edit)
            {
                // For an edit to the same goal only the difference is applied: an original amount
                // of 30 edited to 50 adds 20. When the goal changed, the new goal gains the full
                // 50 and the original goal loses 30.
                if (!goal.Equals(originalTransaction.Goal))
                {
                    //goal was changed
                    goal.Savings += transaction.Amount;
                    // This lookup matches by Equals alone, without the account filter used for the
                    // current goal.
                    var originalgoal = _ctx.Goals.Where(goal1 => goal1.Equals(originalTransaction.Goal)).FirstOrDefault();
                    if (originalgoal != null)
                    {
                        // When the original goal is not found, only the new goal's savings change.
                        originalgoal.Savings -= originalTransaction.Amount;
                    }
                }
                else
                {
                    //goal stayed the same
                    goal.Savings += (transaction.Amount - originalTransaction.Amount);
                }
            }

            // One submit commits every savings change made above, including both goals on an edit.
            _ctx.SubmitChanges();

        }

        public ObservableCollection<Goal> GetAllGoals(Account standardAccount)
        {
            return new ObservableCollection<Goal>(_ctx.Goals.Where(g => g.AccountID == standardAccount.AccountID));
        }

        public ObservableCollection<Goal> GetAllGoalsWithoudStandard(Account standardAccount)
        {
            // Same account filter as GetAllGoals, minus goals flagged Standard.
            return new ObservableCollection<Goal>(_ctx.Goals.Where(g => (g.Standard == false) && (g.AccountID == standardAccount.AccountID)));
        }

        public void Insert(Goal goal)
        {
            _ctx.Goals.InsertOnSubmit(goal);
            _ctx.SubmitChanges();
        }

        public void Update(Goal goal)
        {
            var mgoal = _ctx.Goals.Where(g => g.GoalID == goal.GoalID).FirstOrDefault();

            mgoal.GoalName = goal.GoalName;
            mgoal.Amount = goal.Amount;
            mgoal.Savings = goal.Savings;

            _ctx.SubmitChanges();
        }

        public void Delete(Goal goal)
        {
            var mgoal = _ctx.Goals.Where(g => g.GoalID == goal.GoalID).FirstOrDefault();


            _ctx.Goals.DeleteOnSubmit(mgoal);
            _ctx.SubmitChanges();
        }

        public Goal GetGoal(Goal goal, Account standardAccount)
        {
            // Matches by name within the account, not by ID; returns null when none exists.
            return _ctx.Goals.Where(g => (g.GoalName.Equals(goal.GoalName)) && (g.AccountID == standardAccount.AccountID)).FirstOrDefault();
        }

        public Goal GetStandardGoal(Account standardAccount)
        {
            // Returns the first Standard goal of the account, or null.
            return _ctx.Goals.Where(g => (g.Standard == true) && (g.AccountID == standardAccount.AccountID)).FirstOrDefault();
        }

        public Goal GetGoalByID(int goalID)
        {
            return _ctx.Goals.Where(g => g.GoalID == goalID).FirstOrDefault();
        }
    }
}
