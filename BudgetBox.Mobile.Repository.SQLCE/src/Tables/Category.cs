namespace BudgetBox.Mobile.Repository.SQLCE.Tables
{
    /// <summary>
    /// Mapped by LINQ to SQL to a table named after the class.
    /// </summary>
    [System.Data.Linq.Mapping.TableAttribute()]
    public class Category
    {
        /// <summary>
        /// Key assigned by the database on insert; zero until SubmitChanges.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(IsDbGenerated = true, IsPrimaryKey = true, CanBeNull = false)]
        public int CategoryID { get; set; }
        [global::System.Data.Linq.Mapping.ColumnAttribute]
        public string CategoryName { get; set; }
        [global::System.Data.Linq.Mapping.ColumnAttribute]
        public bool Standard { get; set; }
    }
}
