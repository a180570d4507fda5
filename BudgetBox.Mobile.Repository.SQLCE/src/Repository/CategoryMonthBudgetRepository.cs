/*
 * Reads and maintains per-category, per-month budget rows for an account through one LINQ to SQL
 * data context handed in by the caller. Single-row lookups use FirstOrDefault, so they give null
 * when nothing matches. UpdateCategoryMonthBudgetWithTransaction is the main path. It finds or
 * creates the row for a transaction's month, category and account, and moves the transaction's
 * amount into that row's Income or Expense according to the mode. For edits it also takes the old
 * amount back out of the row it was booked in. Every write method ends with SubmitChanges on the
 * shared context, so other pending changes on that context are saved along with it.
 */
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Interfaces;
using BudgetBox.Mobile.Repository.SQLCE.Tables;
using TransactionType = BudgetBox.Main.Enum.TransactionType;
using Mode = BudgetBox.Main.Enum.Mode;

namespace BudgetBox.Mobile.Repository.SQLCE.Repository
{
    public class CategoryMonthBudgetRepository : ICategoryMonthBudgetRepository
    {
        /// <summary>
        /// Every query and SubmitChanges in this class goes through this context, so edits made to
        /// rows it returns are saved by the next SubmitChanges on it.
        /// </summary>
        private BudgetBoxDataContext _ctx;

        /// <summary>
        /// The context is stored, not created, so its lifetime belongs to the caller, and other
        /// repositories given the same context submit through it too.
        /// </summary>
        public CategoryMonthBudgetRepository(BudgetBoxDataContext context)
        {
            this._ctx = context;
        }

        /// <summary>
        /// Joins each row to its month budget so the month string can be matched; only rows with
        /// the given account's ID are kept, and an empty list comes back when none match.
        /// </summary>
        public IList<CategoryMonthBudget> GetAllCategoryMonthBudgetsForMonth(string month, Account standardAccount)
        {
            var list = (from categoryMonthBudget in _ctx.CategoryMonthBudgets
                        join monthBudget in _ctx.MonthBudgets on categoryMonthBudget.MonthBudgetID equals monthBudget.MonthBudgetID
                        where monthBudget.Month.Equals(month) && categoryMonthBudget.AccountID == standardAccount.AccountID
                        select categoryMonthBudget).ToList();
            return list;
        }

        public void Update(CategoryMonthBudget categoryMonthBudget)
        {
            // Only Budget and Expense are copied onto the row found by ID; Income and the other
            // fields of the passed object are ignored.
            var existing = _ctx.CategoryMonthBudgets.Where(cmb => cmb.CategoryMonthBudgetID == categoryMonthBudget.CategoryMonthBudgetID).FirstOrDefault();
            existing.Budget = categoryMonthBudget.Budget;
            existing.Expense = categoryMonthBudget.Expense;
            _ctx.SubmitChanges();
        }

        public void Insert(CategoryMonthBudget categoryMonthBudget)
        {
            // Queues the row and submits at once, so it is saved immediately rather than waiting
            // for a later submit.
            _ctx.CategoryMonthBudgets.InsertOnSubmit(categoryMonthBudget);
            _ctx.SubmitChanges();  
        }

        /// <summary>
        /// mode selects the change: Mode.Add adds the transaction's amount, Mode.Edit replaces
        /// originalTransaction with it, Mode.Delete removes it. Any other value changes no totals
        /// but still submits. originalTransaction is read only for Mode.Edit.
        /// </summary>
        public CategoryMonthBudget UpdateCategoryMonthBudgetWithTransaction(Transaction transaction, OriginalTransactionInfo originalTransaction, int mode)
        {
            // Finds the row by the transaction's month string, category and account ID; when none
            // exists, a zero-total row is created and saved first so the changes below work on a
            // stored row.
            CategoryMonthBudget categoryMonthBudget = _ctx.CategoryMonthBudgets.Where(cmb => cmb.MonthBudget.Month.Equals(transaction.GetMonth()) && cmb.Category.Equals(transaction.Category) && cmb.AccountID == transaction.Account.AccountID).FirstOrDefault();
            if (categoryMonthBudget == null)
            {
                // The month budget is fetched through a MonthBudgetRepository built on this same
                // context.
                categoryMonthBudget = new CategoryMonthBudget
                {
                    Account = transaction.Account,
                    Category = transaction.Category,
                    Budget = new decimal(0.0),
                    Income = new decimal(0.0),
                    Expense = new decimal(0.0),
                    MonthBudget = new MonthBudgetRepository(_ctx).GetMonthBudgetForMonthAndAccount(transaction.GetMonth(), transaction.Account)
                };
                // This submit stores the row with zero totals; the amount changes below are saved
                // by the final submit.
                Insert(categoryMonthBudget);
            }

            //Decide how to change total amount depending on mode        
            // ADD
            if (transaction.TransactionType == (int)TransactionType.Expense)
            {
                // Add and Delete touch only this row: with Expense 100 and an amount of 25, Add
                // gives 125 and Delete gives 75.
                if (mode == (int)Mode.Add)
                {
                    categoryMonthBudget.Expense = categoryMonthBudget.Expense + transaction.Amount;
                }
                // DELETE
                if (mode == (int)Mode.Delete)
                {
                    categoryMonthBudget.Expense = categoryMonthBudget.Expense - transaction.Amount;
                }
                //UPDATE
                if (mode == (int)Mode.Edit)
                {
                    //Look up original transaction and undo it
                    //Income
                    if (originalTransaction.TransactionType == (int)TransactionType.Income)
                    {
                        // The transaction was income and is now an expense, so its old amount
                        // leaves Income of the row it was booked in and the new amount joins
                        // Expense. Example: income 50 edited to expense 30 gives Income -50 and
                        // Expense +30.
                        originalTransaction.CategoryMonthBudget.Income = originalTransaction.CategoryMonthBudget.Income - originalTransaction.Amount;
                        categoryMonthBudget.Expense = categoryMonthBudget.Expense + transaction.Amount;
                    }
                    //Expense
                    else
                    {
                        //If the CMB is different
                        if (!categoryMonthBudget.Equals(originalTransaction.CategoryMonthBudget))
                        {
                            // The expense moved to a different row, so the new row gains the full
                            // new amount. The old row, looked up again within the transaction's
                            // account, loses the original amount; if that lookup finds nothing,
                            // only the new row changes.
                            categoryMonthBudget.Expense = categoryMonthBudget.Expense + transaction.Amount;
                            CategoryMonthBudget oldCmb = _ctx.CategoryMonthBudgets.Where(cmb => cmb.Equals(originalTransaction.CategoryMonthBudget) && cmb.Account.AccountID == transaction.Account.AccountID).FirstOrDefault(); 
                            if (oldCmb != null)
                            {
                                oldCmb.Expense = oldCmb.Expense - originalTransaction.Amount;
                            }
                        }
                        //If the CBM is the same
                        else
                        {
                            // Same row, so the net change is new minus original: Expense 100,
                            // original 40 and new 55 give 115.
                            categoryMonthBudget.Expense = categoryMonthBudget.Expense + transaction.Amount - originalTransaction.Amount;
                        }
                    }
                }
            }

            // Income mirrors the expense branch on the Income column; a transaction type that is
            // neither leaves all totals as they were.
            if (transaction.TransactionType == (int)TransactionType.Income)
            {
                if (mode == (int)Mode.Add)
                {
                    categoryMonthBudget.Income = categoryMonthBudget.Income + transaction.Amount;
                }
                if (mode == (int)Mode.Delete)
                {
                    categoryMonthBudget.Income = categoryMonthBudget.Income - transaction.Amount;
                }
                if (mode == (int)Mode.Edit)
                {
                    //Expense
                    if (originalTransaction.TransactionType == (int)TransactionType.Expense)
                    {
                        // Expense turned into income: the new amount joins Income here, while the
                        // original amount leaves Expense of the row the original was booked in,
                        // reached directly rather than looked up.
                        categoryMonthBudget.Income = categoryMonthBudget.Income + transaction.Amount;
                        originalTransaction.CategoryMonthBudget.Expense = originalTransaction.CategoryMonthBudget.Expense - originalTransaction.Amount;
                    }
                    //Income
                    else
                    {
                        //If the CMB is different
                        if (!categoryMonthBudget.Equals(originalTransaction.CategoryMonthBudget))
                        {
                            categoryMonthBudget.Income = categoryMonthBudget.Income + transaction.Amount;
                            // As in the expense branch, the old row is sought only among rows of
                            // the transaction's account; with no match its Income stays unchanged.
                            CategoryMonthBudget oldCmb = _ctx.CategoryMonthBudgets.Where(cmb => cmb.Equals(originalTransaction.CategoryMonthBudget) && cmb.Account.AccountID == transaction.Account.AccountID).FirstOrDefault();
                            if (oldCmb != null)
                            {
                                oldCmb.Income = oldCmb.Income - originalTransaction.Amount;
                            }
                        }
                        //If the CBM is the same
                        else
                        {
                            // Example: Income 200, original 50 and new 80 give 230.
                            categoryMonthBudget.Income = categoryMonthBudget.Income + transaction.Amount - originalTransaction.Amount;
                        }
                    }
                }
            }
            
            //Finish updating
            _ctx.SubmitChanges();
            // The returned row is the one the transaction now belongs to, which may have just been
            // created.
            return categoryMonthBudget;
        }


        /// <summary>
        /// Returns null when no row has this ID.
        /// </summary>
        public CategoryMonthBudget Get(int categoryMonthBudgetID)
        {
            return _ctx.CategoryMonthBudgets.Where(cmb => cmb.CategoryMonthBudgetID == categoryMonthBudgetID).FirstOrDefault();
        }

    }
}
