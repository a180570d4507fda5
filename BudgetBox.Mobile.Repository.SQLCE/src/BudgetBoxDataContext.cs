/*
 * Gives LINQ to SQL access to the app's SQL Server Compact database, a file in isolated storage,
 * by exposing one typed table per mapped entity class. The repositories receive an instance of
 * this context and query or change data through these properties.
 */
using System.Data.Linq;
using BudgetBox.Mobile.Repository.SQLCE.Tables;

namespace BudgetBox.Mobile.Repository.SQLCE
{
    public class BudgetBoxDataContext : DataContext
    {
        /// <summary>
        /// The isostore prefix points the connection at the app's isolated storage rather than a
        /// normal file path.
        /// </summary>
        public BudgetBoxDataContext() :
            base("Data Source=isostore:/BudgetBox.sdf") { }

        public Table<MonthBudget> MonthBudgets
        {
            get
            {
                // GetTable returns the context's table for the mapped class, so each read of the
                // property reaches the same table.
                return GetTable<MonthBudget>();
            }
        }

        public Table<CategoryMonthBudget> CategoryMonthBudgets
        {
            get
            {
                return GetTable<CategoryMonthBudget>();
            }
        }

        public Table<Transaction> Transactions
        {
            get
            {
                return GetTable<Transaction>();
            }
        }

        public Table<Goal> Goals
        {
            get
            {
                return GetTable<Goal>();
            }
        }

        public Table<Account> Accounts
        {
            get
            {
                return GetTable<Account>(); 
            }
        }
        public Table<Category> Categories
        {
            get
            {
                return GetTable<Category>();
            }
        }
        public Table<Recurrence> Recurrences
        {
            get
            {
                return GetTable<Recurrence>();
            }
        }
    }
}
