/*
 * Reads, creates, updates and soft-deletes Customer records through the unit of work's repository.
 * Reads for listings keep only rows with ActiveRow set and sort by Name. Removal clears ActiveRow
 * instead of deleting the row. New customers get a creation date and an ERP code from ErpCodeBll
 * before insertion. Updates keep the stored creation date.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Elnetro.WorkTracker.Entities;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Common;

namespace Elnetro.WorkTracker.Bll.BO
{
    public class CustomerBll : GenericBaseBll<Customer>
    {
        public CustomerBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        public Customer GetById(int id, string includeProperties)
        {
            // Returns null when no customer has this id.
            return Repository.Query(filter: f => f.Id == id, includeProperties: includeProperties).FirstOrDefault();
        }

        public override IEnumerable<Customer> GetAll(string includeProperties = "")
        {
            return Repository.Get(filter: (f => f.ActiveRow == true), orderBy: (o => o.OrderBy(x => x.Name)),
                includeProperties: includeProperties);
        }

        public List<Customer> GetByFilters(int take, int skip, out int total)
        {
            // The filter is null, so total counts inactive customers as well.
            var query = this.UnitOfWork.RepositoryFor<Customer>().Query(filter: null, orderBy: null, includeProperties: "");

            // The count is taken before paging, so it is the full row count, not the page size.
            total = query.Count();

            // Entity Framework requires OrderBy before Skip. For example, take 10 and skip 20
            // returns the third page of ten.
            return query.OrderBy(x => x.Name).Skip(skip).Take(take).ToList();
        }

        public List<Customer> GetCustomersWithProjects()
        {
            // Only customers with at least one project are returned, with Projects eager-loaded.
            return Repository.Query(filter: (f => f.Projects.Any()), orderBy: (o => o.OrderBy(x => x.Name)),
                includeProperties: "Projects").ToList();
        }

        public Customer InsertCustomer(Customer customer)
        {
            var repository = this.UnitOfWork.RepositoryFor<Customer>();

            // The creation date must be set first, because the ERP code is derived from it.
            customer.CreationDate = DateTime.Now;
            customer.ActiveRow = true;

            ErpCodeBll erpCodesBll = new ErpCodeBll(UnitOfWork);
            string code = erpCodesBll.GetNextERPCodeForCustomer(customer.CreationDate);

            customer.ErpCode = code;
            
            try
            {
                repository.Insert(customer);
                UnitOfWork.Save();

                return customer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Customer UpdateCustomer(Customer customer)
        {
            var repository = this.UnitOfWork.RepositoryFor<Customer>();
     
            try
            {
                // Reloads the stored creation date so the incoming object cannot change it.
                // AsNoTracking keeps a second instance with the same key out of the context.
                // Single throws if the id does not exist.
                var creationDate = repository.Query(x => x.Id == customer.Id, null, null).AsNoTracking().Single().CreationDate;
                customer.CreationDate = creationDate;
                repository.Update(customer);
                UnitOfWork.Save();

                return customer;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void DeleteCustomer(Customer customer)
        {
            var repository = this.UnitOfWork.RepositoryFor<Customer>();
            try
            {
                // This is a soft delete: the row stays, but GetAll no longer returns it.
                customer.ActiveRow = false;
                repository.Update(customer);
                UnitOfWork.Save();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
