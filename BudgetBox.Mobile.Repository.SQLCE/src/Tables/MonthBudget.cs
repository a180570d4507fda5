/*
 * Maps an account's budget, expense and income totals for one month, keyed by a year-then-month
 * string. From these it derives a readable month name, the remaining balance, and a green or red
 * brush for that balance.
 */
using System.Data.Linq.Mapping;
using Microsoft.Phone.Data.Linq.Mapping;

using BudgetBox.Mobile.Repository.SQLCE.Tables;
using System.Windows.Media;
using System.Windows;
using System.Data.Linq;

namespace BudgetBox.Mobile.Repository.SQLCE.Tables
{
    [Table]
    public class MonthBudget
    {
        #region Repository Properties

        /// <summary>
        /// The key and AccountID are internal, so code outside this assembly reaches the account
        /// only through the Account association.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        internal int MonthBudgetID { get; set; }

        [Column]
        public decimal Budget { get; set; }

        [Column]
        public decimal Expense { get; set; }

        [Column]
        public decimal Income { get; set; }

        [Column]
        internal int AccountID { get; set; }

        private EntityRef<Account> _accountRef = new EntityRef<Account>();
        [Association(Name = "FK_MonthBudget_Account", ThisKey = "AccountID", Storage = "_accountRef", OtherKey = "AccountID", IsForeignKey = true)]
        public Account Account
        {
            get { return _accountRef.Entity; }
            set
            {
                _accountRef.Entity = value;
            }
        }

        [Column]
        public string Month { get; set; }

        #endregion

        #region Computed Properties

        public string Description
        {
            get
            {
                // Month must hold at least six characters, or Substring throws. Characters five
                // and six choose the month name and the first four are appended as the year, so
                // "201203" gives "March 2012". Any other pair, such as "13", gives null.
                switch (Month.Substring(4, 2))
                {
                    case "01": return "January " + Month.Substring(0, 4);
                    case "02": return "February " + Month.Substring(0, 4);
                    case "03": return "March " + Month.Substring(0, 4);
                    case "04": return "April " + Month.Substring(0, 4);
                    case "05": return "May " + Month.Substring(0, 4);
                    case "06": return "June " + Month.Substring(0, 4);
                    case "07": return "July " + Month.Substring(0, 4);
                    case "08": return "August " + Month.Substring(0, 4);
                    case "09": return "September " + Month.Substring(0, 4);
                    case "10": return "October " + Month.Substring(0, 4);
                    case "11": return "November " + Month.Substring(0, 4);
                    case "12": return "December " + Month.Substring(0, 4);
                    default:
                        return null;
                }
            }
        }

        public decimal Balance
        {
            get
            {
                // Money left: budget plus income minus expense; for example, 500 + 100 − 650 =
                // −50.
                return Budget + Income - Expense;
            }
        }

        public Brush BalanceColor
        {
           get
           {
               // Zero counts as non-negative and shows green; every read creates a new brush.
               if (Balance >= 0)
                   return new SolidColorBrush(Colors.Green);
               else
                   return new SolidColorBrush(Colors.Red);
           }
        }
        
        #endregion
   }
}
