// Stand-in: the LINQ to SQL mapping attributes (System.Data.Linq.Mapping) and the phone's index
// attribute, with the named arguments BudgetBox's tables use.
using System;

namespace System.Data.Linq.Mapping
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// Unlike LINQ to SQL's ColumnAttribute, this has no Name or DbType, so a column is stored
    /// under its property's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public bool CanBeNull { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AssociationAttribute : Attribute
    {
        public string Name { get; set; }
        public string Storage { get; set; }
        public string ThisKey { get; set; }
        public string OtherKey { get; set; }
        public bool IsForeignKey { get; set; }
    }
}

namespace Microsoft.Phone.Data.Linq.Mapping
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IndexAttribute : Attribute
    {
        public string Columns { get; set; }
        public bool IsUnique { get; set; }
        public string Name { get; set; }
    }
}
