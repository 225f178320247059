/*
 * Builds and runs queries over one DbSet of a DbContext that may be shared with other
 * repositories. Query stacks the filter, then each include path, then the ordering onto a deferred
 * IQueryable, which Get and GetAsync run into a list. The write methods only change the entity's
 * tracked state, and LoadProperty goes through the context's ObjectContext.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Elnetro.WorkTracker.DAL
{
    /// <summary>
    /// Entity Framework repository over one entity type of the context; changes wait for the
    /// context's SaveChanges.
    /// </summary>
    public class GenericRepositoryEF<TEntity> : IGenericRepository<TEntity> where TEntity : class
    {
        protected readonly DbContext Context;
        protected readonly DbSet<TEntity> DbSet;

        public GenericRepositoryEF(DbContext context)
        {
            Context = context;
            DbSet = context.Set<TEntity>();
        }

        public virtual IQueryable<TEntity> Query(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "")
        {
            IQueryable<TEntity> query = DbSet;
            if (filter != null)
            {
                query = query.Where(filter);
            }

            // "Task.Project, Employee" gives "Task.Project" and "Employee" after trimming; empty
            // entries such as one after a trailing comma are dropped, and null loads nothing.
            foreach (var path in (includeProperties ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                query = query.Include(path.Trim());
            }

            // Ordering comes last, so orderBy receives the query already filtered and with its
            // includes.
            return orderBy != null ? orderBy(query) : query;
        }

        public virtual IEnumerable<TEntity> Get(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "")
        {
            return Query(filter, orderBy, includeProperties).ToList();
        }

        public virtual Task<List<TEntity>> GetAsync(Expression<Func<TEntity, bool>> filter = null,
            Func<IQueryable<TEntity>, IOrderedQueryable<TEntity>> orderBy = null, string includeProperties = "")
        {
            return Query(filter, orderBy, includeProperties).ToListAsync();
        }

        public virtual TEntity GetById(object id)
        {
            // Find looks among the entities the context already tracks before it queries the
            // database.
            return DbSet.Find(id);
        }

        public virtual void Insert(TEntity entity)
        {
            DbSet.Add(entity);
        }

        /// <summary>
        /// Attaches a detached entity; all its values are written on save.
        /// </summary>
        public virtual void Update(TEntity entity)
        {
            Context.Entry(entity).State = EntityState.Modified;
        }

        public virtual void Delete(TEntity entity)
        {
            if (Context.Entry(entity).State == EntityState.Detached)
            {
                // Entity Framework's Remove throws for an entity the context does not track, so
                // the entity is attached first.
                DbSet.Attach(entity);
            }

            DbSet.Remove(entity);
        }

        public virtual void ChangeState(TEntity entity, EntityState state)
        {
            Context.Entry(entity).State = state;
        }

        public virtual void LoadProperty(TEntity entity, string property)
        {
            ((IObjectContextAdapter)Context).ObjectContext.LoadProperty(entity, property);
        }
    }
}
