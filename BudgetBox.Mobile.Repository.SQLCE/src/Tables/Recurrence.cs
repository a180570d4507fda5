/*
 * Maps the Recurrence table: a database-generated key, a name and a Standard flag, with no index
 * on that flag, unlike Account.
 */
using System.Data.Linq.Mapping;
using Microsoft.Phone.Data.Linq.Mapping;

using BudgetBox.Mobile.Repository.SQLCE.Tables;
using System.Data.Linq;

namespace BudgetBox.Mobile.Repository.SQLCE.Tables
{
    [Table]
    public class Recurrence
    {
        #region Repository Properties

        [Column(IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int RecurrenceID { get; set; }

        [Column]
        public string RecurrenceName { get; set; }

        [Column]
        public bool Standard { get; set; }

        #endregion
    }
}
