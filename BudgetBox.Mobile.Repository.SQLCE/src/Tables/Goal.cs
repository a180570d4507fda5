/*
 * Maps a savings goal to a table row linked to its account through AccountID, and derives progress
 * figures for display from Savings and Amount.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.Linq.Provider;

namespace BudgetBox.Mobile.Repository.SQLCE.Tables
{
    [Table]
    public class Goal
    {
        /// <summary>
        /// Backing storage for the Account association; LINQ to SQL resolves the entity through it.
        /// </summary>
        private EntityRef<Account> _accountRef;

        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int GoalID { get; set; }

        [Column]
        public string GoalName { get; set; }

        [Column]
        public int AccountID { get; set; }

        [Association(Name = "FK_Goal_Account", IsForeignKey = true, Storage = "_accountRef", ThisKey = "AccountID", OtherKey = "AccountID")]
        public Account Account
        {
            get { return this._accountRef.Entity; }
            set { this._accountRef.Entity = value; }
        }

        [Column]
        public bool Standard { get; set; }

        [Column]
        public decimal Amount { get; set; }

        [Column]
        public decimal Savings { get; set; }

        /// <summary>
        /// Savings as a percentage of Amount, rounded to two decimals; zero Amount returns 0
        /// instead of dividing. Example: Savings 150, Amount 400 gives 37.5.
        /// </summary>
        public decimal GoalPercentage
        {
            get {
                if (Amount == 0)
                {
                    return 0;
                }
                else {
                    return Math.Round(Savings / Amount * 100, 2);
                }
                
            }
        }

        public string GoalPercentageString
        {
            get
            {
                return GoalPercentage + " %";
            }
        }

        /// <summary>
        /// Scales the same ratio to 410 and truncates: 150 / 400 * 410 = 153.75 gives 153. Savings
        /// above Amount give more than 410.
        /// </summary>
        public int GoalPercentageFill {
            get {
                if (Amount == 0)
                {
                    return 0;
                }
                else {
                    return (int)(Savings / Amount * 410);
                }
            }
        }
    }
}
