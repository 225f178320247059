/*
 * Binds the EF generic repository to a WorkTrackerContext, built from its parameterless
 * constructor or a given connection string.
 */
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.DAL.DB;
using Elnetro.WorkTracker.Entities;

namespace WorkTracker.DAL.DB
{
    public class Repository<T> : GenericRepositoryEF<T> where T : class
    {
        /// <summary>
        /// Every instance constructs a new context for the base class.
        /// </summary>
        public Repository() : base(new WorkTrackerContext())
        {
        }

        public Repository(string connectionString) : base(new WorkTrackerContext(connectionString))
        {
        }
    }
}
