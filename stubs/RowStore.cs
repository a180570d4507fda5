// Stand-in: the storage under the LINQ to SQL stand-in (System.Data.Linq.Provider): one JSON file
// that holds each table's rows by column name and its last generated key, and the mapping of a
// table class read from its attributes.
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace System.Data.Linq.Provider
{
    public sealed class RowStore
    {
        private readonly string _path;
        private readonly Dictionary<string, StoredTable> _tables;

        public RowStore(string path)
        {
            _path = path;
            _tables = Exists
                ? JsonSerializer.Deserialize<Dictionary<string, StoredTable>>(File.ReadAllText(path))
                : new Dictionary<string, StoredTable>();
        }

        public bool Exists { get { return File.Exists(_path); } }

        public IEnumerable<Dictionary<string, JsonElement>> Rows(string table)
        {
            return Stored(table).Rows;
        }

        public void SetRows(string table, IEnumerable<Dictionary<string, JsonElement>> rows)
        {
            Stored(table).Rows = rows.ToList();
        }

        /// <summary>
        /// Keys are never handed out twice, also after a delete.
        /// </summary>
        public int NextId(string table)
        {
            return ++Stored(table).LastId;
        }

        public void Save()
        {
            File.WriteAllText(_path, JsonSerializer.Serialize(_tables));
        }

        private StoredTable Stored(string table)
        {
            StoredTable stored;
            if (!_tables.TryGetValue(table, out stored))
            {
                stored = new StoredTable();
                _tables[table] = stored;
            }
            return stored;
        }

        public sealed class StoredTable
        {
            public int LastId { get; set; }
            public List<Dictionary<string, JsonElement>> Rows { get; set; } = new List<Dictionary<string, JsonElement>>();
        }
    }

    /// <summary>
    /// A table class's columns (public or internal), generated key and foreign-key associations.
    /// </summary>
    internal sealed class MetaTable
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private readonly Type _type;
        private readonly List<PropertyInfo> _columns;

        public MetaTable(Type type)
        {
            _type = type;
            TableAttribute table = type.GetCustomAttribute<TableAttribute>();
            Name = table != null && table.Name != null ? table.Name : type.Name;
            _columns = type.GetProperties(Members).Where(p => p.IsDefined(typeof(ColumnAttribute))).ToList();
            // Only IsDbGenerated is read: IsPrimaryKey and CanBeNull are ignored, so unlike a SQL
            // CE table nothing refuses a duplicate key or a null column.
            GeneratedKey = _columns.FirstOrDefault(p => p.GetCustomAttribute<ColumnAttribute>().IsDbGenerated);
            // The association's Storage is ignored: references are set through the property's
            // setter, which LINQ to SQL bypasses by writing the named storage field.
            ForeignKeys = type.GetProperties(Members)
                .Select(p => new { Property = p, Attribute = p.GetCustomAttribute<AssociationAttribute>() })
                .Where(a => a.Attribute != null && a.Attribute.IsForeignKey)
                .Select(a => new MetaAssociation
                {
                    Property = a.Property,
                    ThisKey = type.GetProperty(a.Attribute.ThisKey, Members),
                    OtherKey = a.Property.PropertyType.GetProperty(a.Attribute.OtherKey, Members)
                }).ToList();
        }

        public string Name { get; private set; }
        public PropertyInfo GeneratedKey { get; private set; }
        public List<MetaAssociation> ForeignKeys { get; private set; }

        public object Read(Dictionary<string, JsonElement> row)
        {
            object entity = Activator.CreateInstance(_type, true);
            foreach (var column in _columns)
            {
                JsonElement value;
                if (row.TryGetValue(column.Name, out value))
                {
                    column.SetValue(entity, value.Deserialize(column.PropertyType));
                }
            }
            return entity;
        }

        public Dictionary<string, JsonElement> Write(object entity)
        {
            return _columns.ToDictionary(c => c.Name, c => JsonSerializer.SerializeToElement(c.GetValue(entity), c.PropertyType));
        }
    }

    internal sealed class MetaAssociation
    {
        public PropertyInfo Property { get; set; }
        public PropertyInfo ThisKey { get; set; }
        public PropertyInfo OtherKey { get; set; }
    }
}
