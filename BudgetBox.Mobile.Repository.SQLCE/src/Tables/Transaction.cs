/*
 * Maps one money movement, with its amount, date, type, optional note, reminder reference and
 * recurrence-handled date. It is tied to an account, category, category month budget, recurrence
 * and goal through both ID columns and LINQ to SQL associations. It also formats its date for
 * display, builds the year-then-month key for its month, and can copy itself into a new unsaved
 * transaction.
 */
using System;
using System.Globalization;
using System.Data.Linq.Mapping;
using Microsoft.Phone.Data.Linq.Mapping;

using BudgetBox.Mobile.Repository.SQLCE.Tables;
using System.Data.Linq;

namespace BudgetBox.Mobile.Repository.SQLCE.Tables
{
    [Table]
    public class Transaction
    {
        #region Repository Properties

        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int TransactionID { get; set; }

        [Column]
        public int AccountID { get; set; }

        /// <summary>
        /// Amount is decimal, like the budget totals, so sums keep exact cents.
        /// </summary>
        [Column]
        public decimal Amount { get; set; }

        /// <summary>
        /// Date feeds both DateString and GetMonth, so changing it also changes the transaction's
        /// month key.
        /// </summary>
        [Column]
        public DateTime Date { get; set; }

        [Column]
        public int CategoryID { get; set; }

        [Column]
        public int CategoryMonthBudgetID { get; set; }

        [Column]
        public int RecurrenceID { get; set; }

        [Column]
        public int GoalID { get; set; }

        [Column]
        public int TransactionType { get; set; }

        [Column(CanBeNull = true)]
        public string Note { get; set; }

        [Column(CanBeNull = true)]
        public Guid ReminderReference { get; set; }

        /// <summary>
        /// Nullable both in code and in the column; null means no date has been recorded.
        /// </summary>
        [Column(CanBeNull = true)]
        public DateTime? HandledRecurrenceUntilDate { get; set; }

        /// <summary>
        /// Each association pairs a private EntityRef, which holds the loaded entity, with a public
        /// property that reads and assigns through it. The ID column named in ThisKey links the
        /// rows.
        /// </summary>
        private EntityRef<Account> _accountRef;
        [Association(Name = "FK_Transaction_Account", ThisKey = "AccountID", Storage = "_accountRef", OtherKey = "AccountID", IsForeignKey = true)]
        public Account Account
        {
            get { return _accountRef.Entity; }
            set
            {
                _accountRef.Entity = value;
            }
        }

        private EntityRef<Category> _categoryRef;
        [Association(Name = "FK_Transaction_Category", ThisKey = "CategoryID", Storage = "_categoryRef", OtherKey = "CategoryID", IsForeignKey = true)]
        public Category Category
        {
            get { return _categoryRef.Entity; }
            set
            {
                _categoryRef.Entity = value;
            }
        }

        private EntityRef<CategoryMonthBudget> _categoryMonthBudgetRef;
        [Association(Name = "FK_Transaction_CategoryMonthBudget", ThisKey = "CategoryMonthBudgetID", Storage = "_categoryMonthBudgetRef", OtherKey = "CategoryMonthBudgetID", IsForeignKey = true)]
        public CategoryMonthBudget CategoryMonthBudget
        {
            get { return _categoryMonthBudgetRef.Entity; }
            set
            {
                _categoryMonthBudgetRef.Entity = value;
            }
        }

        private EntityRef<Goal> _goalRef;
        [Association(Name = "FK_Transaction_Goal", ThisKey = "GoalID", Storage = "_goalRef", OtherKey = "GoalID", IsForeignKey = true)]
        public Goal Goal
        {
            get { return _goalRef.Entity; }
            set
            {
                _goalRef.Entity = value;
            }
        }

        private EntityRef<Recurrence> _recurrenceRef;
        [Association(Name = "FK_Transaction_Recurrence", ThisKey = "RecurrenceID", Storage = "_recurrenceRef", OtherKey = "RecurrenceID", IsForeignKey = true)]
        public Recurrence Recurrence
        {
            get { return _recurrenceRef.Entity; }
            set
            {
                _recurrenceRef.Entity = value;
            }
        }

        #endregion

        #region Computed Properties

        public string DateString
        {
            get
            {
                // Day, month and year in the phone's own separator and calendar.
                return Date.ToString("dd/MM/yyyy");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the account, amount, category, category month budget, goal, note and type into a
        /// new transaction, assigning the entities through the association properties.
        /// TransactionID stays 0, and the date, recurrence, reminder reference and handled date
        /// keep their defaults.
        /// </summary>
        public Transaction Duplicate()
        {
            return new Transaction()
            {
                Account = this.Account,
                Amount = this.Amount,
                Category = this.Category,
                CategoryMonthBudget = this.CategoryMonthBudget,
                Goal = this.Goal,
                Note = this.Note,
                TransactionType = this.TransactionType,
            };
        }

        public string GetMonth()
        {
            // Builds the same year-then-month key that MonthBudget.Month uses, e.g. 05/03/2012
            // gives "201203", in the Gregorian calendar whatever the phone's culture.
            return Date.ToString("yyyyMM", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
