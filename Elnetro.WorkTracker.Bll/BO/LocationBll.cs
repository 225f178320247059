using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System.Linq;

namespace Elnetro.WorkTracker.Bll.BO
{
    /// <summary>
    /// Business logic for locations.
    /// </summary>
    public class LocationBll : GenericBaseBll<Location>
    {
        /// <summary>
        /// Get and initialize the Location BLL
        /// </summary>
        /// <param name="unitOfWork"></param>
        public LocationBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// Gets the properties and relationships from one Location
        /// </summary>
        /// <param name="id">Primary key of location</param>
        /// <param name="properties">Properties and Relationships in literal format!</param>
        /// <returns></returns>
        public Location GetById(int id, string properties)
        {
            // properties lists the related data to load; returns null when no location has this
            // ID.
            return Repository.Query(f => f.Id == id, null, properties).FirstOrDefault();
        }

        public int? CountEmployees(int id)
        {
            // Returns 0 when no location has this ID, the same as a location with no employees.
            return Repository.Query(l => l.Id == id).Select(l => l.Employees.Count).FirstOrDefault();
        }

        /// <summary>
        /// Checks if a Locaiton name exists
        /// </summary>
        /// <param name="id">Primary key of location</param>
        /// <param name="name">Value to check</param>
        /// <returns></returns>
        public bool IsRepeated(int id, string name)
        {
            // The name check ignores case and skips the location's own ID, so an existing record
            // can be saved under its current name.
            if(Repository.Query(f => f.Id != id
                        && f.Name.ToLower() == name.ToLower()).Any())
            {
                return true;
            }

            return false;
        }
    }
}
