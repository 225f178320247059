// Stands in for the SQL Server database (part of the in-memory unit of work): the repository,
// the set and the queries over one entity type's in-memory rows, answered with LINQ to Objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Elnetro.WorkTracker.DAL;

namespace Elnetro.WorkTracker.Stubs
{
    internal class InMemoryRepository<TEntity> : IGenericRepository<TEntity> where TEntity : class
    {
        private readonly InMemoryUnitOfWork _store;

        public InMemoryRepository(InMemoryUnitOfWork store)
        {
            _store = store;
        }

        /// <summary>
        /// The rows already hold their navigations, so include paths need no loading; they only
        /// tell a no-tracking query what to copy.
        /// </summary>
        public IQueryable<TEntity> Query(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "")
        {
            IQueryable<TEntity> query = new StoreQuery<TEntity>(_store.Table<TEntity>().AsQueryable(), _store, false,
                (includeProperties ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToArray());
            if (filter != null)
            {
                query = query.Where(filter);
            }

            return orderBy != null ? orderBy(query) : query;
        }

        public IEnumerable<TEntity> Get(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "")
        {
            return Query(filter, orderBy, includeProperties).ToList();
        }

        public Task<List<TEntity>> GetAsync(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "")
        {
            // Runs the query at once and returns a finished task, unlike Entity Framework's
            // ToListAsync, which queries asynchronously.
            return Task.FromResult(Get(filter, orderBy, includeProperties).ToList());
        }

        public TEntity GetById(object id) => (TEntity)_store.Find(typeof(TEntity), new[] { id });

        public void Insert(TEntity entity) => _store.Track(entity, EntityState.Added);

        public void Update(TEntity entity) => _store.Track(entity, EntityState.Modified);

        public void Delete(TEntity entity) => _store.Track(entity, EntityState.Deleted);

        public void ChangeState(TEntity entity, EntityState state) => _store.Track(entity, state);

        /// <summary>
        /// Nothing to load: the navigation already holds the related rows.
        /// </summary>
        public void LoadProperty(TEntity entity, string property)
        {
        }
    }

    /// <summary>
    /// A query over the rows that remembers AsNoTracking and the include paths through every
    /// operator. Tracking queries give the stored rows themselves; no-tracking ones give copies
    /// that hold copies of the included navigations, like freshly read rows.
    /// </summary>
    internal class StoreQuery<T> : IOrderedQueryable<T>
    {
        private readonly IQueryable<T> _inner;
        private readonly InMemoryUnitOfWork _store;
        private readonly bool _noTracking;
        private readonly string[] _includes;

        public StoreQuery(IQueryable<T> inner, InMemoryUnitOfWork store, bool noTracking, string[] includes)
        {
            _inner = inner;
            _store = store;
            _noTracking = noTracking;
            _includes = includes;
        }

        public Type ElementType => typeof(T);

        public Expression Expression => _inner.Expression;

        public IQueryProvider Provider => new StoreQueryProvider(_inner.Provider, this);

        public IEnumerator<T> GetEnumerator() => _inner.AsEnumerable().Select(Materialize).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Called by Entity Framework's AsNoTracking extension.
        /// </summary>
        public IQueryable<T> AsNoTracking() => new StoreQuery<T>(_inner, _store, true, _includes);

        /// <summary>
        /// Called by Entity Framework's Include extensions.
        /// </summary>
        public IQueryable<T> Include(string path) => new StoreQuery<T>(_inner, _store, _noTracking, _includes.Concat(new[] { path }).ToArray());

        internal TResult Materialize<TResult>(TResult result) => _noTracking ? (TResult)_store.Copy(result, _includes) : result;

        internal StoreQuery<TElement> Compose<TElement>(IQueryable<TElement> inner) => new StoreQuery<TElement>(inner, _store, _noTracking, _includes);

        private class StoreQueryProvider : IQueryProvider
        {
            private readonly IQueryProvider _inner;
            private readonly StoreQuery<T> _query;

            public StoreQueryProvider(IQueryProvider inner, StoreQuery<T> query)
            {
                _inner = inner;
                _query = query;
            }

            public IQueryable<TElement> CreateQuery<TElement>(Expression expression) => _query.Compose(_inner.CreateQuery<TElement>(expression));

            public IQueryable CreateQuery(Expression expression)
            {
                var elementType = expression.Type.GetInterfaces().Concat(new[] { expression.Type })
                    .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IQueryable<>)).GetGenericArguments()[0];
                return (IQueryable)GetType().GetMethods().Single(m => m.Name == nameof(CreateQuery) && m.IsGenericMethod)
                    .MakeGenericMethod(elementType).Invoke(this, new object[] { expression });
            }

            public TResult Execute<TResult>(Expression expression) => _query.Materialize(_inner.Execute<TResult>(expression));

            public object Execute(Expression expression) => _query.Materialize(_inner.Execute(expression));
        }
    }

    internal class InMemorySet<TEntity> : StoreQuery<TEntity>, IDbSet<TEntity> where TEntity : class
    {
        private readonly InMemoryUnitOfWork _store;

        public InMemorySet(InMemoryUnitOfWork store) : base(store.Table<TEntity>().AsQueryable(), store, false, new string[0])
        {
            _store = store;
        }

        /// <summary>
        /// Returns a new collection of the table's rows on each read, unlike Entity Framework,
        /// whose Local is one live collection of the tracked entities that stays in step with the
        /// context.
        /// </summary>
        public ObservableCollection<TEntity> Local => new ObservableCollection<TEntity>(_store.Table<TEntity>());

        public TEntity Find(params object[] keyValues) => (TEntity)_store.Find(typeof(TEntity), keyValues);

        public TEntity Add(TEntity entity)
        {
            _store.Track(entity, EntityState.Added);
            return entity;
        }

        public TEntity Remove(TEntity entity)
        {
            _store.Track(entity, EntityState.Deleted);
            return entity;
        }

        /// <summary>
        /// Marks the entity Modified, unlike Entity Framework, where Attach leaves the entity
        /// Unchanged so that nothing is written for it until a change.
        /// </summary>
        public TEntity Attach(TEntity entity)
        {
            _store.Track(entity, EntityState.Modified);
            return entity;
        }

        /// <summary>
        /// Always a plain instance from Activator, unlike Entity Framework, which may return a
        /// change-tracking proxy.
        /// </summary>
        public TEntity Create() => Activator.CreateInstance<TEntity>();

        public TDerivedEntity Create<TDerivedEntity>() where TDerivedEntity : class, TEntity => Activator.CreateInstance<TDerivedEntity>();
    }
}
