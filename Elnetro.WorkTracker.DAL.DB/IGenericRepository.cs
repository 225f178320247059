using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Elnetro.WorkTracker.DAL
{
    /// <summary>
    /// includeProperties lists navigation paths to load, separated by commas (for example
    /// "Task.Project,Employee"); null and "" load none.
    /// </summary>
    public interface IGenericRepository<TEntity> where TEntity : class
    {
        /// <summary>
        /// Not yet run, so callers can go on composing it.
        /// </summary>
        IQueryable<TEntity> Query(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "");

        /// <summary>
        /// Runs the query at once.
        /// </summary>
        IEnumerable<TEntity> Get(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "");

        Task<List<TEntity>> GetAsync(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "");

        /// <summary>
        /// Null when no row has this key.
        /// </summary>
        TEntity GetById(object id);

        void Insert(TEntity entity);

        void Update(TEntity entity);

        void Delete(TEntity entity);

        void ChangeState(TEntity entity, EntityState state);

        /// <summary>
        /// Loads the named navigation property of the entity.
        /// </summary>
        void LoadProperty(TEntity entity, string property);
    }

    /// <summary>
    /// The forms that name the include paths "includes".
    /// </summary>
    public static class GenericRepositoryExtensions
    {
        public static IQueryable<TEntity> Query<TEntity>(this IGenericRepository<TEntity> repository,
            Expression<Func<TEntity, bool>> filter, string includes) where TEntity : class
        {
            return repository.Query(filter, null, includes);
        }

        public static IEnumerable<TEntity> Get<TEntity>(this IGenericRepository<TEntity> repository,
            Expression<Func<TEntity, bool>> filter, string includes) where TEntity : class
        {
            return repository.Get(filter, null, includes);
        }
    }
}
