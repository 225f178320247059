/*
 * Base class for business-layer services that owns a unit of work passed in by the caller and
 * disposes it with the service. Insert, Delete, Update, ChangeState and LoadProperty forward
 * straight to the entity's repository, and only Save runs under the retry policy, so staged
 * changes persist once Save is called.
 */
using System;
using System.Data.Entity;
using Elnetro.WorkTracker.Common.Helpers;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using Polly;

namespace Elnetro.WorkTracker.Bll
{
    public abstract class BaseBll : IDisposable
    {
        #region Protected Fields

        protected readonly IGenericUnitOfWork UnitOfWork;

        protected Policy Policy;

        #endregion

        #region Private Fields

        private bool _disposed;

        #endregion

        #region Protected Constructors

        protected BaseBll(IGenericUnitOfWork unitOfWork)
        {
            UnitOfWork = unitOfWork;
            // Retry() with no count allows one extra attempt. On the first failure, an exception
            // whose exact type is BLLException (subclasses excluded) lets the retry go ahead. Any
            // other exception is replaced by whatever ExceptionManager.ExceptionManagement
            // returns, which is thrown at once.
            Policy = Policy
                .Handle<Exception>()
                .Retry((exception, span) =>
                {
                    if (exception.GetType() == typeof(BLLException))
                    {
                        return;
                    }

                    throw ExceptionManager.ExceptionManagement(exception);
                });
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns UnitOfWork.Save's result, so a BLLException on the first attempt leads to one
        /// more save.
        /// </summary>
        public virtual int Save() => 
            Policy.Execute(() => UnitOfWork.Save());

        public virtual void Insert<TEntity>(TEntity entity) where TEntity : class
            => UnitOfWork.RepositoryFor<TEntity>().Insert(entity);

        public virtual void Delete<TEntity>(TEntity entity) where TEntity : class
            => UnitOfWork.RepositoryFor<TEntity>().Delete(entity);

        public virtual void Update<TEntity>(TEntity entity) where TEntity : class
            => UnitOfWork.RepositoryFor<TEntity>().Update(entity);

        public virtual void ChangeState<TEntity>(TEntity entity, EntityState state) where TEntity : class
            => UnitOfWork.RepositoryFor<TEntity>().ChangeState(entity, state);

        public virtual void LoadProperty<TEntity>(TEntity entity, string property) where TEntity : class
            => UnitOfWork.RepositoryFor<TEntity>().LoadProperty(entity, property);

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The guard disposes the unit of work at most once, however often Dispose is called.
            if (!_disposed)
            {
                if (disposing)
                {
                    UnitOfWork.Dispose();
                }
            }
            
            _disposed = true;
        }
        #endregion
    }
}
