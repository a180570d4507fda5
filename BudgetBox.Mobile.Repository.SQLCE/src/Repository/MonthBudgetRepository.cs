/*
 * Keeps per-account monthly budget records in the LINQ to SQL context and adjusts their income and
 * expense totals when a transaction is added, deleted or edited. Every write path ends in
 * SubmitChanges, so each call persists at once. GetMonthBudgetForMonthAndAccount creates an
 * all-zero record for a missing month, which UpdateMonthBudgetWithTransaction needs to exist. In
 * edit mode, OriginalTransactionInfo tells which month and which total the old amount was booked
 * in.
 */
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using TransactionType = BudgetBox.Main.Enum.TransactionType;
using Mode = BudgetBox.Main.Enum.Mode;

namespace BudgetBox.Mobile.Repository.SQLCE.Repository
{
    public class MonthBudgetRepository : IMonthBudgetRepository
    {
        /// <summary>
        /// Every query below reads through this context, and SubmitChanges writes back changes to
        /// the entities it has loaded or been given to insert.
        /// </summary>
        private BudgetBoxDataContext _ctx;

        public MonthBudgetRepository(BudgetBoxDataContext context) {
            _ctx = context;
        }

        /// <summary>
        /// The query runs when the collection is built, so the caller gets a snapshot of that
        /// account's months.
        /// </summary>
        public ObservableCollection<MonthBudget> GetAllMonthBudgets(Account standardAccount)
        {
            IQueryable<MonthBudget> monthBudgets = from monthBudget in _ctx.MonthBudgets
                                            where monthBudget.AccountID == standardAccount.AccountID
                                            select monthBudget;

            return new ObservableCollection<MonthBudget>(monthBudgets);
        }

        public void Insert(MonthBudget monthBudget) 
        {
            _ctx.MonthBudgets.InsertOnSubmit(monthBudget);

            _ctx.SubmitChanges();
        }

        /// <summary>
        /// Finds the stored record by MonthBudgetID and copies only Budget and Expense onto it;
        /// Income on the passed object is not written. The ID must exist.
        /// </summary>
        public void Update(MonthBudget monthBudget) 
        {
            MonthBudget mb = _ctx.MonthBudgets.Where(m => m.MonthBudgetID == monthBudget.MonthBudgetID).FirstOrDefault();
            mb.Budget = monthBudget.Budget;
            mb.Expense = monthBudget.Expense;

            _ctx.SubmitChanges();
        }

        /// <summary>
        /// mode is compared with the Mode enum values. Add and Delete move transaction.Amount into
        /// or out of the total for the transaction's month. Edit also takes the old amount back out
        /// using originalTransactionInfo. Any other mode or transaction type changes nothing before
        /// the submit.
        /// </summary>
        public void UpdateMonthBudgetWithTransaction(Transaction transaction, OriginalTransactionInfo originalTransactionInfo, int mode) 
        {
            // A missing record leaves mb null and the next access throws, so the month must exist
            // first, as GetMonthBudgetForMonthAndAccount ensures.
            MonthBudget mb = _ctx.MonthBudgets.Where(m => m.Month.Equals(transaction.GetMonth()) && m.AccountID == transaction.Account.AccountID).FirstOrDefault();

            if (transaction.TransactionType == (int)TransactionType.Expense) {
                if (mode == (int)Mode.Add) {
                    mb.Expense = mb.Expense + transaction.Amount; 
                }

                if (mode == (int)Mode.Delete) {
                    mb.Expense = mb.Expense - transaction.Amount;
                }

                if (mode == (int)Mode.Edit) {
                    // The transaction switched from income to expense, so the old amount leaves
                    // the income of the month it was booked in and the new one joins expense.
                    if (originalTransactionInfo.TransactionType == (int)TransactionType.Income) {
                        // This adjusts the original month through the navigation property and is
                        // left to the single SubmitChanges at the end.
                        originalTransactionInfo.CategoryMonthBudget.MonthBudget.Income -= originalTransactionInfo.Amount;
                        mb.Expense = mb.Expense + transaction.Amount;
                    }
                    else {
                        // The expense moved to another month: the new amount goes into this month,
                        // and the old amount is taken from the original month's record if a match
                        // is found.
                        if (!mb.Equals(originalTransactionInfo.CategoryMonthBudget.MonthBudget))
                        {
                            mb.Expense = mb.Expense + transaction.Amount;

                            MonthBudget oldMb = _ctx.MonthBudgets.Where(m => m.Equals(originalTransactionInfo.CategoryMonthBudget.MonthBudget) && m.Account.AccountID == transaction.Account.AccountID).FirstOrDefault();
                            
                            if (oldMb != null) {
                                oldMb.Expense -= originalTransactionInfo.Amount;
                            }
                        }
                        else { 
                            // Same month, so one step applies the difference: Expense 200, old
                            // amount 50, new amount 80 gives 200 + 80 - 50 = 230.
                            mb.Expense = mb.Expense + transaction.Amount - originalTransactionInfo.Amount;
                        }
                    }
                }
            }

            if (transaction.TransactionType == (int)TransactionType.Income)
            {
                if (mode == (int)Mode.Add)
                {
                    mb.Income = mb.Income + transaction.Amount;
                }

                if (mode == (int)Mode.Delete)
                {
                    mb.Income = mb.Income - transaction.Amount;
                }

                if (mode == (int)Mode.Edit)
                {
                    // Switched from expense to income: the new amount joins this month's income
                    // and the old one leaves the expense of its original month.
                    if (originalTransactionInfo.TransactionType == (int)TransactionType.Expense)
                    {
                        mb.Income = mb.Income + transaction.Amount;
                        originalTransactionInfo.CategoryMonthBudget.MonthBudget.Expense -= originalTransactionInfo.Amount;
                    }
                    else {
                        // Moved to another month, handled as in the expense branch but on Income.
                        if (!mb.Equals(originalTransactionInfo.CategoryMonthBudget.MonthBudget)) {
                            mb.Income = mb.Income + transaction.Amount;

                            MonthBudget oldMb = _ctx.MonthBudgets.Where(m => m.Equals(originalTransactionInfo.CategoryMonthBudget.MonthBudget) && m.Account.AccountID == transaction.Account.AccountID).FirstOrDefault();

                            if (oldMb != null)
                            {
                                oldMb.Income -= originalTransactionInfo.Amount;
                            }
                        }
                        else
                        {
                            // Example: Income 3000, old amount 1000, new amount 1200 gives 3200.
                            mb.Income = mb.Income + transaction.Amount - originalTransactionInfo.Amount;
                        }
                    }
                }
            }

            _ctx.SubmitChanges();
        }

        /// <summary>
        /// Returns true when any record matches both the month string and the account.
        /// </summary>
        public bool IsMonthBudgetPresent(Account account, string month) {
            MonthBudget monthBudget = _ctx.MonthBudgets.Where(mb => mb.Month.Equals(month) && mb.Account.AccountID == account.AccountID).FirstOrDefault();

            if (monthBudget == null)
            {
                return false;
            }
            else {
                return true;
            }
        }
        
        /// <summary>
        /// Returns the existing record or creates one with zero budget, expense and income. Insert
        /// submits it at once, so later calls find it instead of adding a second.
        /// </summary>
        public MonthBudget GetMonthBudgetForMonthAndAccount(string month, Account account) {
            MonthBudget monthBudget = _ctx.MonthBudgets.Where(mb => mb.Month.Equals(month) && mb.Account.AccountID == account.AccountID).FirstOrDefault();

            if (monthBudget == null)
            { 
                monthBudget = new MonthBudget() { Account = account, AccountID = account.AccountID, Budget = new decimal(0), Expense = new decimal(0), Income = new decimal(0), Month = month };
                Insert(monthBudget);
            }

            return monthBudget;
        }
    }
}
