/*
 * Maps each category row to a database-generated integer key, a name and a Standard flag.
 */
using System.Data.Linq.Mapping;

namespace BudgetBox.Mobile.Repository.SQLCE.Tables
{
    [Table]
    public class Category
    {
        [Column(IsDbGenerated = true, IsPrimaryKey = true, CanBeNull = false)]
        public int CategoryID { get; set; }
        [Column]
        public string CategoryName { get; set; }
        [Column]
        public bool Standard { get; set; }
    }
}
