using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using System.Collections.ObjectModel;

namespace BudgetBox.Mobile.Repository.SQLCE.Repository
{
    public class AccountRepository : IAccountRepository
    {
        private BudgetBoxDataContext _ctx;

        public AccountRepository(BudgetBoxDataContext context)
        {
            _ctx = context;
        }

        // Insert method. Note, if a user wants to set this account to standard, we need to first set any other standard
        // accounts to non standard.
        // We also need to add a "None" goal to work with the system
        public void Insert(Account account, string currentMonth)
        {

            // Clearing the old default first keeps at most one Standard account once this one is
            // saved.
            if (account.Standard)
            {
                UpdateStandardAccountToNonStandard();
            }

            Account StandardAccount = GetStandardAccount();

            // If no default exists after the clear, the new account becomes the default so exactly
            // one is always present.
            if (!account.Standard && StandardAccount == null)
            {
                account.Standard = true;
            }

            // Submitted before the goal and month budget are created so they can reference this
            // account.
            _ctx.Accounts.InsertOnSubmit(account);
            _ctx.SubmitChanges();

            // Now we insert a "None" goal as well as a month budget for this month
            Goal goal = new Goal()
            {
                Account = account,
                Amount = 0,
                GoalName = "None",
                Savings = 0,
                Standard = true
            };

            GoalRepository goalRepository = new GoalRepository(_ctx);

            // Every new account gets a zero-amount Standard goal named "None".
            goalRepository.Insert(goal);

            // Now we may need to add a month budget, check to make sure this account doesn't have
            // budget attached to it already
            if (!new MonthBudgetRepository(_ctx).IsMonthBudgetPresent(account, currentMonth))
            {
                new MonthBudgetRepository(_ctx).Insert(new MonthBudget()
                {
                    Account = account,
                    Budget = 0,
                    Expense = 0,
                    Income = 0,
                    Month = currentMonth
                });
            }

            // Flushes the month budget insert, which is only queued by the repository call above.
            _ctx.SubmitChanges();

        }

        /// <summary>
        /// Return all accounts (good for showing the user a complete list to set)
        /// </summary>
        public ObservableCollection<Account> GetAllAccounts()
        {
            var items = from a in _ctx.Accounts select a;
            return new ObservableCollection<Account>(items);
        }

        public void Update(Account account)
        {
            // Unknown AccountID makes the update a silent no-op.
            var result = (from a in _ctx.Accounts where a.AccountID == account.AccountID select a).FirstOrDefault();
            if (result != null)
            {
                result.AccountName = account.AccountName;

                if (account.Standard)
                {
                    // The old default is cleared first, so exactly one account stays Standard.
                    UpdateStandardAccountToNonStandard();
                }
                result.Standard = account.Standard;

                Account standardAccount = GetStandardAccount();

                // Clearing the flag on the only default account is undone, keeping one default. The
                // query may return this account as still stored, with its flag already cleared.
                if (!account.Standard && (standardAccount == null || !standardAccount.Standard))
                {
                    result.Standard = true;
                }
                _ctx.SubmitChanges();

            }

        }

        /// <summary>
        /// If for some reason there is no standard account (for example if the user decides to take away standard property
        /// from the only Standard account) this method will return null
        /// </summary>
        public Account GetStandardAccount()
        {
            return (from a in _ctx.Accounts where a.Standard == true select a).FirstOrDefault();
        }
        public Account GetAccountByID(int accountID)
        {
            return (from a in _ctx.Accounts where a.AccountID == accountID select a).FirstOrDefault();
        }

        /// <summary>
        /// Submits immediately, so the cleared flag is stored even if the caller later fails.
        /// </summary>
        private void UpdateStandardAccountToNonStandard()
        {
            Account account = GetStandardAccount();

            if (account != null)
            {
                account.Standard = false;
                _ctx.SubmitChanges();
            }
        }
    }
}
