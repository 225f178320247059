/*
 * Gives each business class typed reads over one entity's repository, fetched from the unit of
 * work once at construction. Every read runs through the inherited Policy, and GetAll with a type
 * argument projects rows with AutoMapper's ProjectTo.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper.QueryableExtensions;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using Polly;

namespace Elnetro.WorkTracker.Bll
{
    public abstract class GenericBaseBll<TEntity> : BaseBll where TEntity : class
    {
        protected readonly IGenericRepository<TEntity> Repository;

        protected GenericBaseBll(IGenericUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
            // Derived classes can query through this field rather than calling RepositoryFor
            // again.
            Repository = unitOfWork.RepositoryFor<TEntity>();
        }

        public virtual TEntity GetById(int id)
        {
            return Policy.Execute(() => Repository.GetById(id));
        }

        public virtual IEnumerable<TEntity> GetAll(string includeProperties = "")
        {
            return Policy.Execute(() => Repository.Get(includeProperties: includeProperties));
        }

        public virtual Task<List<TEntity>> GetAllAsync(string includeProperties = "")
        {
            return Policy.Execute(() => Repository.GetAsync(includeProperties: includeProperties));
        }

        /// <summary>
        /// The projection stays a deferred query, so Policy wraps only building it, not running it.
        /// </summary>
        public virtual IQueryable<EntityProjection> GetAll<EntityProjection>()
        {
            return Policy.Execute(() => Repository.Query().ProjectTo<EntityProjection>());
        }
    }
}
