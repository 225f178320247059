/*
 * Creates a unit of work for a storage model; Database, the only value, gives a
 * GenericUnitOfWorkEF over a new WorkTrackerContext.
 */
using System;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.DAL.DB;

namespace Elnetro.WorkTracker.Bll
{
    public class  UnitOfWorkFactory
    {
        public enum StorageModel
        {
            Database
        }

        public static IGenericUnitOfWork Create(StorageModel storageModel = StorageModel.Database)
        {
            switch (storageModel)
            {
                case StorageModel.Database:
                    // Each call builds its own context, so separate calls share no tracked state.
                    return new GenericUnitOfWorkEF(new WorkTrackerContext());
                default:
                    throw new ArgumentOutOfRangeException("storageModel", storageModel, null);
            }
        }
    }
}
