/*
 * Reads access-log rows and role names through the unit of work. Lookups by id and by employee
 * query the AccessLog repository directly, while the last-connection date goes through the base
 * Repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class AccessLogBll : GenericBaseBll<AccessLog>
    {
        private readonly IGenericUnitOfWork _unitOfWork;

        public AccessLogBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Reads straight from the repository, without the Policy wrapper the base GetById uses.
        /// </summary>
        public override AccessLog GetById(int id)
        {
            return _unitOfWork.RepositoryFor<AccessLog>().GetById(id);
        }

        public IEnumerable<AccessLog> GetAll(Employee employee)
        {
            // Compares the employee's key in the query; the result is materialized.
            return _unitOfWork.RepositoryFor<AccessLog>().Query(x => x.IdEmployee == employee.IdEmployee).ToList();
        }

        /// <summary>
        /// Obtener la fecha de la último conexion
        /// </summary>
        public DateTime? GetLastConnectionDateByIdEmployee(Guid idEmployee)
        {
            // The cast to DateTime? makes Max return null for an employee with no logs instead of
            // throwing.
            return Repository.Get(f => f.IdEmployee == idEmployee).Max(x => (DateTime?)x.LogInDateTime);
        }

        /// <summary>
        /// Get Role Name
        /// </summary>
        public string GetRoleName(string idRole)
        {
            return _unitOfWork.RepositoryFor<AspNetRole>().Get(f => f.Id == idRole).FirstOrDefault()?.Name;
        }
    }
}
