// Stand-in: LINQ to SQL over the phone's SQL CE (System.Data.Linq). The rows of all tables live in
// one file in the isolated-storage folder; queries run as LINQ to Objects over the loaded rows, one
// object per row, so the same row is always the same object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq.Provider;
using System.Linq;
using System.Linq.Expressions;
using PhoneHost;

namespace System.Data.Linq
{
    /// <summary>
    /// Unlike LINQ to SQL's EntityRef, this only holds the value given: there is no deferred
    /// loading, so a reference is filled in only when GetTable reads its table.
    /// </summary>
    public struct EntityRef<TEntity> where TEntity : class
    {
        private TEntity _entity;

        public TEntity Entity
        {
            get { return _entity; }
            set { _entity = value; }
        }
    }

    public class DataContext
    {
        private const string StorePrefix = "isostore:/";
        private readonly RowStore _store;
        private readonly Dictionary<Type, Table> _tables = new Dictionary<Type, Table>();

        /// <summary>
        /// "Data Source=isostore:/NAME" names the file NAME in the isolated-storage folder.
        /// </summary>
        public DataContext(string connection)
        {
            string name = connection.Substring(connection.IndexOf(StorePrefix) + StorePrefix.Length);
            _store = new RowStore(IsolatedStorageFolder.PathOf(name));
        }

        public bool DatabaseExists()
        {
            return _store.Exists;
        }

        /// <summary>
        /// LINQ to SQL builds a schema here; this only writes the store's current rows to its file.
        /// </summary>
        public void CreateDatabase()
        {
            _store.Save();
        }

        public Table<TEntity> GetTable<TEntity>() where TEntity : class
        {
            return (Table<TEntity>)GetTable(typeof(TEntity));
        }

        private Table GetTable(Type type)
        {
            Table table;
            if (!_tables.TryGetValue(type, out table))
            {
                table = (Table)Activator.CreateInstance(typeof(Table<>).MakeGenericType(type), true);
                _tables[type] = table;
                foreach (var row in _store.Rows(table.Name))
                {
                    table.Add(table.Meta.Read(row));
                }
                // The references are set from the key columns once the rows are in.
                foreach (var association in table.Meta.ForeignKeys)
                {
                    Table other = GetTable(association.Property.PropertyType);
                    foreach (var entity in table.Rows)
                    {
                        object key = association.ThisKey.GetValue(entity);
                        object target = other.Rows.FirstOrDefault(o => Equals(association.OtherKey.GetValue(o), key));
                        association.Property.SetValue(entity, target);
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Unlike LINQ to SQL, which writes only inserted, changed and deleted rows, this writes
        /// every loaded table back whole, so any change to a loaded object is saved; tables never
        /// fetched keep their stored rows.
        /// </summary>
        public void SubmitChanges()
        {
            foreach (var table in _tables.Values)
            {
                foreach (var entity in table.Inserts)
                {
                    if (table.Meta.GeneratedKey != null)
                    {
                        table.Meta.GeneratedKey.SetValue(entity, _store.NextId(table.Name));
                    }
                }
            }
            foreach (var table in _tables.Values)
            {
                table.Apply();
                foreach (var association in table.Meta.ForeignKeys)
                {
                    foreach (var entity in table.Rows)
                    {
                        object target = association.Property.GetValue(entity);
                        if (target != null)
                        {
                            association.ThisKey.SetValue(entity, association.OtherKey.GetValue(target));
                        }
                    }
                }
            }
            foreach (var table in _tables.Values)
            {
                _store.SetRows(table.Name, table.Rows.Select(table.Meta.Write));
            }
            _store.Save();
        }
    }

    /// <summary>
    /// What the context needs of every table, whatever its row type.
    /// </summary>
    public abstract class Table
    {
        internal Table(Type type)
        {
            Meta = new MetaTable(type);
        }

        internal MetaTable Meta { get; private set; }
        internal string Name { get { return Meta.Name; } }
        internal abstract IEnumerable<object> Rows { get; }
        internal abstract IEnumerable<object> Inserts { get; }
        internal abstract void Add(object entity);
        internal abstract void Apply();
    }

    public sealed class Table<TEntity> : Table, IQueryable<TEntity> where TEntity : class
    {
        private readonly List<TEntity> _rows = new List<TEntity>();
        private readonly List<TEntity> _inserts = new List<TEntity>();
        private readonly List<TEntity> _deletes = new List<TEntity>();
        private readonly IQueryable<TEntity> _query;

        private Table() : base(typeof(TEntity))
        {
            _query = _rows.AsQueryable();
        }

        public void InsertOnSubmit(TEntity entity)
        {
            if (!_rows.Contains(entity) && !_inserts.Contains(entity))
            {
                _inserts.Add(entity);
            }
        }

        public void DeleteOnSubmit(TEntity entity)
        {
            if (!_inserts.Remove(entity))
            {
                _deletes.Add(entity);
            }
        }

        internal override IEnumerable<object> Rows { get { return _rows; } }
        internal override IEnumerable<object> Inserts { get { return _inserts; } }

        internal override void Add(object entity)
        {
            _rows.Add((TEntity)entity);
        }

        internal override void Apply()
        {
            _rows.AddRange(_inserts);
            _rows.RemoveAll(_deletes.Contains);
            _inserts.Clear();
            _deletes.Clear();
        }

        public Type ElementType { get { return typeof(TEntity); } }
        public Expression Expression { get { return _query.Expression; } }
        public IQueryProvider Provider { get { return _query.Provider; } }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return _query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
