/*
 * Hands out one repository per entity type, all over the same DbContext, so Save writes the
 * changes made through any of them at once. Repositories are created on first request and then
 * cached. BeginTransaction wraps the context's database transaction, and each wrapper method
 * passes straight through to it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace Elnetro.WorkTracker.DAL
{
    /// <summary>
    /// Entity Framework unit of work; it owns the context and disposes it.
    /// </summary>
    public class GenericUnitOfWorkEF : IGenericUnitOfWork
    {
        private readonly DbContext _context;
        /// <summary>
        /// Keyed by entity type; each value is a GenericRepositoryEF of that type, stored as object
        /// and cast back by RepositoryFor.
        /// </summary>
        private readonly Dictionary<Type, object> _repositories = new Dictionary<Type, object>();

        public GenericUnitOfWorkEF(DbContext context)
        {
            _context = context;
        }

        public IGenericRepository<TEntity> RepositoryFor<TEntity>() where TEntity : class
        {
            if (!_repositories.TryGetValue(typeof(TEntity), out var repository))
            {
                repository = new GenericRepositoryEF<TEntity>(_context);
                _repositories.Add(typeof(TEntity), repository);
            }

            return (IGenericRepository<TEntity>)repository;
        }

        public int Save()
        {
            return _context.SaveChanges();
        }

        public IDbSet<TEntity> Set<TEntity>() where TEntity : class
        {
            return _context.Set<TEntity>();
        }

        public IGenericTransaction BeginTransaction()
        {
            return new Transaction(_context.Database.BeginTransaction());
        }

        public void Dispose()
        {
            // Repositories handed out earlier use this context, so they stop working once it is
            // disposed.
            _context.Dispose();
        }

        private class Transaction : IGenericTransaction
        {
            private readonly DbContextTransaction _transaction;

            public Transaction(DbContextTransaction transaction)
            {
                _transaction = transaction;
            }

            public void Commit() => _transaction.Commit();

            public void Rollback() => _transaction.Rollback();

            public void Dispose() => _transaction.Dispose();
        }
    }
}
