/*
 * Answers holiday-request queries over a generic repository: requests per employee, overlap checks
 * against approved or pending requests, a filtered, sorted and paged listing, per-employee
 * grouping for one year, and the span of years to offer. GetByEmployee and GetYearsWithHoliDays
 * run through Policy.Execute, while the other methods query the repository directly.
 */
using Elnetro.WorkTracker.Common;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace Elnetro.WorkTracker.Bll.BO
{
  public class HolidayBll : GenericBaseBll<Holiday>
  {
    public HolidayBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

    public IEnumerable<Holiday> GetByEmployee(Employee employee)
    {
      // The "Manager" include string eager-loads each holiday's Manager.
      return Policy.Execute(() => Repository.Get(h => h.IdEmployee == employee.IdEmployee, null, "Manager"));
    }

    /// <summary>
    /// Keeps only Pending or Approved rows of the given employees whose ActivityYear matches year
    /// as text, so employees with no such rows are missing from the result.
    /// </summary>
    public Dictionary<Guid, IEnumerable<Holiday>> GetTotalHolidaysPerEmployee(IEnumerable<Guid> employeeIds, string year, Dictionary<Guid, IEnumerable<CalendarNonWorkingDays>> nonWorkingDays)
    {
      int[] states = { (int)State.Pending, (int)State.Approved };
      return Repository.Query(null, null, "")
        .Where(e => employeeIds.Any(id => id == e.IdEmployee) && e.ActivityYear.ToString() == year && states.Contains(e.State))
        .GroupBy(e => e.IdEmployee)
        .AsEnumerable()
        .ToDictionary(g => g.Key, g => g.AsEnumerable());
    }

    public List<Holiday> GetByFilters(string sort, int page, int pageSize, int[] oUnitId, string employeeId, string year, List<int> months, string managerId, List<int> status, out int total)
    {
      // A null unit list becomes empty so the filter's Any check skips unit filtering; months and
      // status are used as given and must not be null.
      if (oUnitId == null) { oUnitId = new int[] { }; }
      // For a holiday inside one year a month matches when it lies between start and end month;
      // across years it matches from the start month onward or up to the end month, so November to
      // February matches 12 and 1 but not 5.
      Expression<Func<Holiday, bool>> filter = i =>
             (!oUnitId.Any() || i.Employee.OrganizationalUnits.Any(x => oUnitId.Contains(x.IdOrganizationalUnit)))
          && (string.IsNullOrEmpty(employeeId) || i.IdEmployee.ToString() == employeeId)
          && (string.IsNullOrEmpty(year) || i.StartDate.Year.ToString() == year || i.FinnishDate.Year.ToString() == year)
          && (!months.Any() || ((i.StartDate.Year == i.FinnishDate.Year) ? months.Any(m => i.StartDate.Month <= m && i.FinnishDate.Month >= m) : months.Any(m => i.StartDate.Month <= m || i.FinnishDate.Month >= m)))
          && (string.IsNullOrEmpty(managerId) || i.IdManager.ToString() == managerId)
          && (!status.Any() || status.Contains(i.State))
          && i.ActivatedRow;

      // Admission date descending is the default order, kept when sort is null or its direction is
      // neither asc nor desc.
      IQueryable<Holiday> holidayList = this.Repository.Query(filter, x => x.OrderByDescending<Holiday, DateTime>(o => o.AdmissionDate), "Employee,Manager");

      if (sort != null)
      {
        // Sort has the form "Field-direction", such as "Employee-desc", and must contain a '-'.
        var sortField = sort.Split('-')[0];
        switch (sort.Split('-')[1])
        {
          case "asc":
            switch (sortField)
            {
              case "NumberDays":
                // Orders by the day difference computed by the database.
                holidayList = holidayList.OrderBy(x => DbFunctions.DiffDays(x.StartDate, x.FinnishDate));
                break;
              case "Employee":
                holidayList = holidayList.OrderBy(x => x.Employee.Name).ThenBy(x => x.Employee.Surname);
                break;
              case "ManagerDesc":
                holidayList = holidayList.OrderBy(x => x.Manager.Name).ThenBy(x => x.Manager.Surname);
                break;
              default:
                // Any other field is ordered by property name through dynamic LINQ.
                holidayList = holidayList.OrderByDynamic(sortField);
                break;
            }
            break;
          case "desc":
            switch (sortField)
            {
              case "NumberDays":
                holidayList = holidayList.OrderByDescending(x => DbFunctions.DiffDays(x.StartDate, x.FinnishDate));
                break;
              case "Employee":
                holidayList = holidayList.OrderByDescending(x => x.Employee.Name).ThenByDescending(x => x.Employee.Surname);
                break;
              case "ManagerDesc":
                holidayList = holidayList.OrderByDescending(x => x.Manager.Name).ThenByDescending(x => x.Manager.Surname);
                break;
              default:
                holidayList = holidayList.OrderByDescendingDynamic(sortField);
                break;
            }
            break;
        }
      }

      // Total counts every filtered row before paging.
      total = holidayList.Count();
      // A pageSize of zero returns everything; pages start at 1, so page 3 of size 20 skips 40
      // rows.
      return pageSize == 0
          ? holidayList.ToList()
          : holidayList.Skip((page - 1) * pageSize).Take(pageSize).ToList();
    }

    public List<Holiday> GetByIdEmployeeDatesAndApproved(Guid idEmployee, DateTime startDate, DateTime endDate)
    {
      int approvedStatus = (int)State.Approved;

      // A holiday overlaps the range when it starts on or before endDate and ends on or after
      // startDate, both bounds inclusive.
      return Repository.Query(f =>
          f.IdEmployee == idEmployee
       && f.State == approvedStatus
       && f.StartDate <= endDate
       && f.FinnishDate >= startDate).ToList();
    }

    public bool CheckApprovedHoliday(Guid idEmployee, DateTime date)
    {
      int approvedStatus = (int)State.Approved;

      return Repository.Query(f =>
          f.IdEmployee == idEmployee
       && f.StartDate <= date
       && f.FinnishDate >= date
       && f.State == approvedStatus).Any();
    }

    public bool CheckPendingOrApprovedHoliday(Guid idEmployee, DateTime startDate, DateTime endDate)
    {
      return this.Repository.Query(f =>
          f.IdEmployee == idEmployee
       && f.StartDate <= endDate
       && f.FinnishDate >= startDate
       && (f.State == (int)State.Approved || f.State == (int)State.Pending)).Any();
    }

    public IEnumerable<int> GetYearsWithHoliDays()
    {
      return Policy.Execute(() =>
      {
        // Takes the earliest start year, or the current year when there are no holidays.
        var firstDate = Repository.Query().Select(h => h.StartDate).DefaultIfEmpty(DateTime.Now).Min(d => d.Year);
        // Earliest year Y and current year C give C minus Y plus 2 years, covering Y through C
        // plus 1.
        var numbers = DateTime.Now.Year - firstDate + 2;
        return Enumerable.Range(firstDate, numbers);
      });
    }

  }

}
