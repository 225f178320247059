// Stands in for the SQL Server database, which can't run here: a unit of work that keeps the rows
// of each entity type in memory and follows WorkTrackerContext's model. Changes wait for Save, which
// gives identity keys as the database would, sets foreign keys and navigations on both sides,
// cascades deletes where the model does, refuses a row whose required related row is missing, and
// writes all or nothing. Rollback undoes what was saved since BeginTransaction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Globalization;
using System.Linq;
using Elnetro.WorkTracker.DAL;

namespace Elnetro.WorkTracker.Stubs
{
    public class InMemoryUnitOfWork : IGenericUnitOfWork
    {
        private static readonly Lazy<StoreModel> SharedModel = new Lazy<StoreModel>(StoreModel.Read);

        private readonly StoreModel _model = SharedModel.Value;
        private readonly Dictionary<Type, IList> _tables = new Dictionary<Type, IList>();
        private readonly Dictionary<RelationInfo, HashSet<Tuple<object, object>>> _links = new Dictionary<RelationInfo, HashSet<Tuple<object, object>>>();
        private readonly List<KeyValuePair<object, EntityState>> _changes = new List<KeyValuePair<object, EntityState>>();
        private readonly Dictionary<Type, object> _repositories = new Dictionary<Type, object>();
        private Snapshot _transactionStart;

        public IGenericRepository<TEntity> RepositoryFor<TEntity>() where TEntity : class
        {
            if (!_repositories.TryGetValue(typeof(TEntity), out var repository))
            {
                repository = new InMemoryRepository<TEntity>(this);
                _repositories.Add(typeof(TEntity), repository);
            }

            return (IGenericRepository<TEntity>)repository;
        }

        public IDbSet<TEntity> Set<TEntity>() where TEntity : class => new InMemorySet<TEntity>(this);

        /// <summary>
        /// A second call before Commit or Rollback only moves the starting point to now, whereas
        /// Entity Framework's BeginTransaction throws an InvalidOperationException while a
        /// transaction is already open on the connection.
        /// </summary>
        public IGenericTransaction BeginTransaction()
        {
            _transactionStart = TakeSnapshot();
            return new Transaction(this);
        }

        public int Save()
        {
            var before = TakeSnapshot();
            try
            {
                var written = Apply();
                _changes.Clear();
                return written;
            }
            catch
            {
                Restore(before);
                throw;
            }
        }

        /// <summary>
        /// Nothing is released and the unit of work stays usable afterwards, unlike a disposed
        /// Entity Framework DbContext, which throws ObjectDisposedException when it is used again.
        /// </summary>
        public void Dispose()
        {
        }

        internal List<TEntity> Table<TEntity>() => (List<TEntity>)Table(typeof(TEntity));

        internal void Track(object entity, EntityState state)
        {
            _changes.RemoveAll(c => ReferenceEquals(c.Key, entity));
            if (state != EntityState.Unchanged && state != EntityState.Detached)
            {
                _changes.Add(new KeyValuePair<object, EntityState>(entity, state));
            }
        }

        internal object Find(Type type, object[] keyValues)
        {
            var info = _model.For(type);
            var key = string.Join("|", keyValues.Select(KeyText));
            return Table(type).Cast<object>().FirstOrDefault(row => KeyOf(info, row) == key);
        }

        /// <summary>
        /// A detached copy of a row, as a no-tracking query reads it: included navigations hold
        /// copies that point back at this one, other collections are empty and other references
        /// still lead to the stored rows.
        /// </summary>
        internal object Copy(object entity, IEnumerable<string> includes)
        {
            var info = _model.For(entity?.GetType());
            if (info == null)
            {
                return entity;
            }

            var copy = entity.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(entity, null);
            foreach (var navigation in info.Navigations)
            {
                var prefix = navigation.Property.Name + ".";
                var included = includes.Where(p => p == navigation.Property.Name || p.StartsWith(prefix)).ToList();
                var inner = included.Where(p => p.StartsWith(prefix)).Select(p => p.Substring(prefix.Length)).ToList();
                var value = navigation.Property.GetValue(entity);
                if (navigation.IsCollection)
                {
                    var list = NewList(navigation.Property.PropertyType.GetGenericArguments()[0]);
                    foreach (var item in included.Any() && value != null ? (IEnumerable)value : new object[0])
                    {
                        list.Add(CopyInside(item, inner, navigation, copy));
                    }

                    navigation.Property.SetValue(copy, list);
                }
                else if (included.Any() && value != null)
                {
                    navigation.Property.SetValue(copy, CopyInside(value, inner, navigation, copy));
                }
            }

            return copy;
        }

        private object CopyInside(object item, List<string> includes, NavigationInfo navigation, object owner)
        {
            var copy = Copy(item, includes);
            if (navigation.Inverse != null && !navigation.Inverse.IsCollection)
            {
                navigation.Inverse.Property.SetValue(copy, owner);
            }

            return copy;
        }

        private IList Table(Type type)
        {
            if (!_tables.TryGetValue(type, out var table))
            {
                table = NewList(type);
                _tables.Add(type, table);
            }

            return table;
        }

        private static IList NewList(Type type) => (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));

        private IEnumerable<object> Rows(EntityInfo info) => Table(info.Type).Cast<object>();

        private bool IsStored(object entity) => Table(entity.GetType()).Contains(entity);

        private int Apply()
        {
            var added = new List<object>();
            var written = 0;
            foreach (var change in _changes.Where(c => c.Value == EntityState.Added && !IsStored(c.Key)))
            {
                added.Add(change.Key);
            }

            AddReachable(added);
            foreach (var entity in added)
            {
                Insert(entity);
            }

            foreach (var entity in added)
            {
                NavigationsToForeignKeys(entity);
            }

            foreach (var change in _changes.Where(c => c.Value == EntityState.Modified))
            {
                Replace(change.Key);
                written++;
            }

            SyncLinks();
            foreach (var change in _changes.Where(c => c.Value == EntityState.Deleted))
            {
                written += Remove(Find(change.Key.GetType(), KeyValues(change.Key)) ?? change.Key);
            }

            CheckForeignKeys();
            RebuildNavigations();
            return written + added.Count;
        }

        /// <summary>
        /// New rows reached through the navigations of new or stored rows are added too, as
        /// Entity Framework adds a whole graph.
        /// </summary>
        private void AddReachable(List<object> added)
        {
            var pending = new Queue<object>(added.Concat(_tables.Values.SelectMany(t => t.Cast<object>())));
            while (pending.Count > 0)
            {
                var entity = pending.Dequeue();
                foreach (var navigation in _model.For(entity.GetType()).Navigations)
                {
                    foreach (var related in Related(entity, navigation))
                    {
                        if (_model.For(related.GetType()) != null && !IsStored(related) && !added.Contains(related))
                        {
                            added.Add(related);
                            pending.Enqueue(related);
                        }
                    }
                }
            }
        }

        private static IEnumerable<object> Related(object entity, NavigationInfo navigation)
        {
            var value = navigation.Property.GetValue(entity);
            if (value == null)
            {
                return new object[0];
            }

            return navigation.IsCollection ? ((IEnumerable)value).Cast<object>().ToArray() : new[] { value };
        }

        private void Insert(object entity)
        {
            var info = _model.For(entity.GetType());
            if (info.IdentityKey)
            {
                var key = info.Keys[0];
                // Each new identity key is one more than the highest key now in the table, with an
                // empty table giving 1; rows 1, 2 and 5 give 6. Deleting the top row therefore
                // lets its key be handed out again, and Restore winds the count back too, whereas
                // a SQL Server identity column keeps counting and does not reuse values after
                // deletes or rolled-back inserts.
                var next = Rows(info).Select(r => Convert.ToInt64(key.GetValue(r))).DefaultIfEmpty(0).Max() + 1;
                key.SetValue(entity, Convert.ChangeType(next, key.PropertyType));
            }
            else if (Find(info.Type, KeyValues(entity)) != null)
            {
                throw new DbUpdateException($"A {info.Type.Name} row with the key {KeyOf(info, entity)} already exists.");
            }

            Table(info.Type).Add(entity);
        }

        /// <summary>
        /// A new row takes its foreign keys from the rows its navigations point at, and from the
        /// row whose collection holds it.
        /// </summary>
        private void NavigationsToForeignKeys(object entity)
        {
            var info = _model.For(entity.GetType());
            foreach (var relation in _model.Relations.Where(r => r.ForeignKey != null && r.Dependent == info))
            {
                var principal = relation.DependentNavigation == null ? null : relation.DependentNavigation.Property.GetValue(entity);
                if (principal == null && relation.PrincipalNavigation != null)
                {
                    principal = Rows(relation.Principal).FirstOrDefault(p => Related(p, relation.PrincipalNavigation).Contains(entity));
                }

                if (principal != null)
                {
                    for (var i = 0; i < relation.ForeignKey.Length; i++)
                    {
                        relation.ForeignKey[i].SetValue(entity, relation.Principal.Keys[i].GetValue(principal));
                    }
                }
            }
        }

        /// <summary>
        /// An updated row given as another object with the key of a stored row takes that row's
        /// place.
        /// </summary>
        private void Replace(object entity)
        {
            if (IsStored(entity))
            {
                return;
            }

            var stored = Find(entity.GetType(), KeyValues(entity));
            if (stored == null)
            {
                throw new DbUpdateConcurrencyException($"No {entity.GetType().Name} row has the key {KeyOf(_model.For(entity.GetType()), entity)}.");
            }

            var table = Table(entity.GetType());
            table[table.IndexOf(stored)] = entity;
            foreach (var links in _links.Values)
            {
                foreach (var link in links.Where(l => l.Item1 == stored || l.Item2 == stored).ToList())
                {
                    links.Remove(link);
                    links.Add(Tuple.Create(link.Item1 == stored ? entity : link.Item1, link.Item2 == stored ? entity : link.Item2));
                }
            }
        }

        /// <summary>
        /// Removes the row and, where the model cascades, its dependent rows; optional references to
        /// it are cleared, and a required one that does not cascade refuses the delete.
        /// </summary>
        private int Remove(object entity)
        {
            var info = _model.For(entity.GetType());
            if (!Table(info.Type).Contains(entity))
            {
                throw new DbUpdateConcurrencyException($"No {info.Type.Name} row has the key {KeyOf(info, entity)}.");
            }

            Table(info.Type).Remove(entity);
            var removed = 1;
            var key = KeyOf(info, entity);
            foreach (var relation in _model.Relations.Where(r => r.ForeignKey != null && r.Principal == info))
            {
                foreach (var dependent in Rows(relation.Dependent).Where(d => ForeignKeyOf(relation, d) == key).ToList())
                {
                    if (relation.Cascade)
                    {
                        removed += Remove(dependent);
                    }
                    else if (relation.Required)
                    {
                        throw new DbUpdateException($"The {info.Type.Name} row {key} is still referenced by a {relation.Dependent.Type.Name} row.");
                    }
                    else
                    {
                        foreach (var property in relation.ForeignKey)
                        {
                            // Every dependent row in the table has its optional foreign key
                            // cleared here. Entity Framework clears only the dependents loaded in
                            // the context, and SQL Server refuses the delete while an unloaded row
                            // still refers to the principal, because that constraint does not
                            // cascade.
                            property.SetValue(dependent, null);
                        }
                    }
                }
            }

            foreach (var links in _links.Values)
            {
                links.RemoveWhere(l => l.Item1 == entity || l.Item2 == entity);
            }

            return removed;
        }

        /// <summary>
        /// Many-to-many links follow what was added to or removed from either side's collection
        /// since the last save.
        /// </summary>
        private void SyncLinks()
        {
            foreach (var relation in _model.Relations.Where(r => r.ForeignKey == null))
            {
                if (!_links.TryGetValue(relation, out var links))
                {
                    links = new HashSet<Tuple<object, object>>();
                    _links.Add(relation, links);
                }

                var seen = new List<Tuple<object, object>>();
                var dropped = new List<Tuple<object, object>>();
                foreach (var side in new[] { relation.PrincipalNavigation, relation.DependentNavigation }.Where(n => n != null))
                {
                    var fromPrincipal = side == relation.PrincipalNavigation;
                    foreach (var owner in Rows(fromPrincipal ? relation.Principal : relation.Dependent))
                    {
                        if (side.Property.GetValue(owner) == null)
                        {
                            continue;
                        }

                        var current = Related(owner, side).Select(o => fromPrincipal ? Tuple.Create(owner, o) : Tuple.Create(o, owner)).ToList();
                        seen.AddRange(current);
                        dropped.AddRange(links.Where(l => (fromPrincipal ? l.Item1 : l.Item2) == owner && !current.Contains(l)));
                    }
                }

                links.UnionWith(seen);
                links.ExceptWith(dropped);
                links.RemoveWhere(l => !IsStored(l.Item1) || !IsStored(l.Item2));
            }
        }

        private void CheckForeignKeys()
        {
            foreach (var relation in _model.Relations.Where(r => r.ForeignKey != null))
            {
                var principals = new HashSet<string>(Rows(relation.Principal).Select(p => KeyOf(relation.Principal, p)));
                foreach (var dependent in Rows(relation.Dependent))
                {
                    var foreignKey = ForeignKeyOf(relation, dependent);
                    if (foreignKey == null ? relation.Required : !principals.Contains(foreignKey))
                    {
                        throw new DbUpdateException($"The {relation.Dependent.Type.Name} row {KeyOf(relation.Dependent, dependent)} refers to a missing {relation.Principal.Type.Name} row ({foreignKey}).");
                    }
                }
            }
        }

        /// <summary>
        /// Sets every navigation of the stored rows from the foreign keys and links, so that each
        /// collection holds exactly its related rows and reads as empty when there are none.
        /// </summary>
        private void RebuildNavigations()
        {
            foreach (var relation in _model.Relations)
            {
                var principals = Rows(relation.Principal).ToList();
                var byKey = principals.ToDictionary(p => KeyOf(relation.Principal, p));
                var pairs = relation.ForeignKey == null
                    ? _links.TryGetValue(relation, out var links) ? links.ToList() : new List<Tuple<object, object>>()
                    : Rows(relation.Dependent)
                        .Select(d => Tuple.Create(byKey.TryGetValue(ForeignKeyOf(relation, d) ?? "", out var principal) ? principal : null, d))
                        .ToList();
                Fill(relation.PrincipalNavigation, principals, pairs.Where(p => p.Item1 != null).ToLookup(p => p.Item1, p => p.Item2));
                Fill(relation.DependentNavigation, Rows(relation.Dependent).ToList(), pairs.Where(p => p.Item1 != null).ToLookup(p => p.Item2, p => p.Item1));
            }
        }

        private static void Fill(NavigationInfo navigation, List<object> owners, ILookup<object, object> related)
        {
            if (navigation == null)
            {
                return;
            }

            foreach (var owner in owners)
            {
                if (navigation.IsCollection)
                {
                    var list = NewList(navigation.Property.PropertyType.GetGenericArguments()[0]);
                    foreach (var item in related[owner])
                    {
                        list.Add(item);
                    }

                    // Each save puts a new list into every collection navigation, so a list taken
                    // earlier no longer follows the rows. Entity Framework's fix-up instead adds
                    // to and removes from the collection already there.
                    navigation.Property.SetValue(owner, list);
                }
                else
                {
                    navigation.Property.SetValue(owner, related[owner].FirstOrDefault());
                }
            }
        }

        private static string KeyText(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case DateTime date:
                    return date.Ticks.ToString(CultureInfo.InvariantCulture);
                case string text:
                    return text;
                case Guid guid:
                    return guid.ToString();
                case Enum _:
                    return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
                default:
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
        }

        private object[] KeyValues(object entity) => _model.For(entity.GetType()).Keys.Select(k => k.GetValue(entity)).ToArray();

        private static string KeyOf(EntityInfo info, object entity) => string.Join("|", info.Keys.Select(k => KeyText(k.GetValue(entity))));

        /// <summary>
        /// Null while any part of the foreign key is null.
        /// </summary>
        private static string ForeignKeyOf(RelationInfo relation, object dependent)
        {
            var parts = relation.ForeignKey.Select(p => KeyText(p.GetValue(dependent))).ToList();
            return parts.Contains(null) ? null : string.Join("|", parts);
        }

        private Snapshot TakeSnapshot()
        {
            return new Snapshot
            {
                Tables = _tables.ToDictionary(t => t.Key, t => t.Value.Cast<object>().ToList()),
                Values = _tables.Values.SelectMany(t => t.Cast<object>())
                    .ToDictionary(e => e, e => _model.For(e.GetType()).Scalars.Select(p => p.GetValue(e)).ToArray()),
                Links = _links.ToDictionary(l => l.Key, l => new HashSet<Tuple<object, object>>(l.Value))
            };
        }

        private void Restore(Snapshot snapshot)
        {
            foreach (var table in _tables.Values)
            {
                table.Clear();
            }

            foreach (var table in snapshot.Tables)
            {
                var list = Table(table.Key);
                table.Value.ForEach(row => list.Add(row));
            }

            foreach (var row in snapshot.Values)
            {
                var scalars = _model.For(row.Key.GetType()).Scalars;
                for (var i = 0; i < scalars.Length; i++)
                {
                    scalars[i].SetValue(row.Key, row.Value[i]);
                }
            }

            _links.Clear();
            foreach (var links in snapshot.Links)
            {
                _links.Add(links.Key, links.Value);
            }

            RebuildNavigations();
        }

        private class Snapshot
        {
            public Dictionary<Type, List<object>> Tables;
            public Dictionary<object, object[]> Values;
            public Dictionary<RelationInfo, HashSet<Tuple<object, object>>> Links;
        }

        private class Transaction : IGenericTransaction
        {
            private readonly InMemoryUnitOfWork _store;
            private bool _done;

            public Transaction(InMemoryUnitOfWork store)
            {
                _store = store;
            }

            public void Commit()
            {
                _done = true;
                _store._transactionStart = null;
            }

            public void Rollback()
            {
                _done = true;
                _store.Restore(_store._transactionStart);
                _store._transactionStart = null;
            }

            public void Dispose()
            {
                if (!_done)
                {
                    Rollback();
                }
            }
        }
    }
}
