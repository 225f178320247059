using System;
using System.Data.Entity;

namespace Elnetro.WorkTracker.DAL
{
    /// <summary>
    /// One unit of work over the store: its repositories share it, and Save writes what they
    /// changed.
    /// </summary>
    public interface IGenericUnitOfWork : IDisposable
    {
        /// <summary>
        /// The same repository for every call with the same type.
        /// </summary>
        IGenericRepository<TEntity> RepositoryFor<TEntity>() where TEntity : class;

        /// <summary>
        /// Returns the number of rows written.
        /// </summary>
        int Save();

        IDbSet<TEntity> Set<TEntity>() where TEntity : class;

        IGenericTransaction BeginTransaction();
    }

    /// <summary>
    /// Disposing it uncommitted rolls it back.
    /// </summary>
    public interface IGenericTransaction : IDisposable
    {
        void Commit();

        void Rollback();
    }
}
