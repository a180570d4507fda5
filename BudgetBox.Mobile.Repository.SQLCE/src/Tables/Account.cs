/*
 * Maps the Account table for LINQ to SQL on Windows Phone: a database-generated key, a name, and a
 * Standard flag with a non-unique index for lookups by that flag.
 */
using System;
using System.Data.Linq.Mapping;
using Microsoft.Phone.Data.Linq.Mapping;

using BudgetBox.Mobile.Repository.SQLCE.Tables;
using System.Data.Linq;

namespace BudgetBox.Mobile.Repository.SQLCE.Tables
{
    [Table]
    [Index(Columns = "Standard", IsUnique = false, Name = "IDX_Account_Standard")]
    public class Account
    {
        [Column(IsDbGenerated = true, IsPrimaryKey = true, CanBeNull = false)]
        public int AccountID { get; set; }

        [Column]
        public string AccountName { get; set; }

        [Column]
        public bool Standard { get; set; }
    }
}
