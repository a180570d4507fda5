/*
 * Maps one category's budget, expense and income for a month and account, linked by foreign keys
 * to Account, MonthBudget and Category. It also exposes read-only display values computed from
 * Budget and Expense: a fill width, a rounded percentage, status text, amount text and a colour
 * name. Each of them checks for a zero budget first.
 */
using System;
using System.Data.Linq.Mapping;
using Microsoft.Phone.Data.Linq.Mapping;

using BudgetBox.Mobile.Repository.SQLCE.Tables;
using System.ComponentModel;
using System.Data.Linq;

namespace BudgetBox.Mobile.Repository.SQLCE.Tables
{
    [Table]
    public class CategoryMonthBudget
    {
        /// <summary>
        /// Scale for CategoryPercentageFill; a plain field with no Column attribute, so it is not
        /// stored and every instance starts at 400.
        /// </summary>
        int width = 400; 

        #region Repository Properties

        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int CategoryMonthBudgetID { get; set; }

        [Column]
        public int AccountID { get; set; }
        
        [Column]
        public decimal Budget { get; set; }

        [Column]
        public decimal Expense { get; set; }

        [Column]
        public decimal Income { get; set; }

        [Column]
        public int CategoryID { get; set; }

        [Column]
        public int MonthBudgetID { get; set; }

        #endregion

        /// <summary>
        /// The EntityRef holds the loaded Account for the property below, while AccountID holds the
        /// key named in ThisKey.
        /// </summary>
        private EntityRef<Account> _accountRef;
        [Association(Name = "FK_CategoryMonthBudget_Account", ThisKey = "AccountID", Storage = "_accountRef", OtherKey = "AccountID", IsForeignKey = true)]
        public Account Account
        {
            get { return _accountRef.Entity; }
            set
            {
                _accountRef.Entity = value;
            }
        }

        private EntityRef<MonthBudget> _monthBudgetRef;
        [Association(Name = "FK_CategoryMonthBudget_MonthBudget", ThisKey = "MonthBudgetID", Storage = "_monthBudgetRef", OtherKey = "MonthBudgetID", IsForeignKey = true)]
        public MonthBudget MonthBudget
        {
            get { return _monthBudgetRef.Entity; }
            set
            {
                _monthBudgetRef.Entity = value;
            }
        }

        private EntityRef<Category> _categoryRef;
        [Association(Name = "FK_CategoryMonthBudget_Category", ThisKey = "CategoryID", Storage = "_categoryRef", OtherKey = "CategoryID", IsForeignKey = true)]
        public Category Category
        {
            get { return _categoryRef.Entity; }
            set
            {
                _categoryRef.Entity = value;
            }
        }

        #region Computed Properties

        /// <summary>
        /// The spent share is scaled to width and truncated by the int cast. For example, Expense
        /// 150 of Budget 200 gives 0.75 × 400 = 300, and spending over budget gives more than 400.
        /// </summary>
        public int CategoryPercentageFill
        {
            get
            {
                if (Budget == 0)
                    return 0;
 
                return (int)((Expense / Budget) * width);
            }
        }

        /// <summary>
        /// Expense as a percentage of Budget, rounded to two places; for example, 50 of 300 gives
        /// 16.67.
        /// </summary>
        public decimal CategoryPercentage
        {
            get
            {
                if (Budget == 0)
                    return 0;

                return Math.Round((Expense / Budget) * 100, 2);
            }
        }

        public string CategoryPercentageString
        {
            get
            {
                if (Budget == 0)
                    return "Please specifiy a category budget.";
                // Exactly 100 still shows as a percentage; only values above 100 show the overrun
                // text.
                if (CategoryPercentage > 100)
                    return "Budget exceeded!";
                return CategoryPercentage + " %";
            }
        }

        public string CategoryExpenseString
        {
            get
            {
                // Shows spent over budget in the current culture's currency format; a zero or
                // negative budget gives an empty string.
                if (Budget > 0)
                {
                    return Expense.ToString("C") + "/" + Budget.ToString("C");
                }
                else
                    return "";
            }
        }

        public string CategoryMonthBudgetColorFill
        {
            get
            {
                // Above 75 and below 90 gives DarkOrange, and 90 or more gives DarkRed. Everything
                // else is DarkGreen, including exactly 75 and a zero budget, whose percentage is
                // 0.
                if (CategoryPercentage > 75 && CategoryPercentage < 90)
                    return "DarkOrange";
                if (CategoryPercentage >= 90)
                    return "DarkRed";
                return "DarkGreen";
            }
        }

        #endregion
    }
}
