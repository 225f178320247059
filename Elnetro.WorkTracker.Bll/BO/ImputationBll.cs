using Elnetro.WorkTracker.Common;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Globalization;
using System.Linq;


namespace Elnetro.WorkTracker.Bll.BO
{
    public class ImputationBll : GenericBaseBll<Imputation>
    {
        /// <summary>
        /// Get and initialize the Imputation BLL
        /// </summary>
        /// <param name="unitOfWork"></param>
        public ImputationBll(IGenericUnitOfWork unitOfWork) : base(unitOfWork) { }

        /// <summary>
        /// Gets an Imputation with its associated table values loaded, knowing its ID
        /// </summary>
        /// <param name="idImputation">ID of the imputation</param>
        /// <returns></returns>
        public Imputation GetByIdWithIncludes(int idImputation)
        {
            // Single throws when no imputation has this ID, so callers must pass an existing one.
            return UnitOfWork.RepositoryFor<Imputation>().Query(null, null, "").Where(h => h.IdImputation == idImputation).Include(x => x.Task.Project.Customer).Single();
        }

        /// <summary>
        /// Gets a collection of imputations according to the filters and the pagination
        /// </summary>
        /// <param name="filters">Dynamic filters</param>
        /// <param name="isAdmin">Boolean that indicates if the user is administrator or not</param>
        /// <param name="userId">User session</param>
        /// <param name="sort">Sort field and sort direction</param>
        /// <param name="page">The current page of the records</param>
        /// <param name="pageSize">Total number of records per page</param>
        /// <param name="total">Total of imputations</param>
        /// <returns></returns>
        public IEnumerable<Imputation> GetByFilters(NameValueCollection filters, bool isAdmin, Guid userId, string sort, int page, int pageSize, out int total)
        {
            DateTime startDate;
            DateTime finnishDate;
            IDbSet<Imputation> imputationData = UnitOfWork.Set<Imputation>();
            var optRange = GetFilterValue(filters, "optRange");
            string filterStartDate = GetFilterValue(filters, "StartDate");
            string filterFinnishDate = GetFilterValue(filters, "FinnishDate");
            // Blank, non-numeric and zero entries are dropped; "3,x,0,7" gives [3, 7], and an
            // empty array turns the unit filter off.
            var idOrgUnit = GetFilterValue(filters, "IdOrganizationalUnit").Split(',').Select(str => int.TryParse(str, out var c) ? c : 0).Where(id => id != 0).ToArray();
            string idEmployee = GetFilterValue(filters, "IdEmployee");
            string idCustomer = GetFilterValue(filters, "IdCustomer");
            string idProject = GetFilterValue(filters, "IdProject");
            string idTask = GetFilterValue(filters, "IdTask");
            // These defaults only stay in force when optRange is missing or unknown; then the date
            // strings come straight from the filters but the date bounds stay at
            // DateTime.MinValue.
            startDate = new DateTime();
            finnishDate = new DateTime();

            // Rewriting the filter strings makes the query's IsNullOrEmpty checks apply both date
            // bounds for this range.
            if (!string.IsNullOrEmpty(optRange) && optRange == "month")
            {
                // First to last day of the current month; on 17 March it gives 1 March to 31
                // March.
                startDate = DateTime.Today.Date.AddDays(-(DateTime.Today.Day - 1));
                finnishDate = startDate.AddMonths(1).AddDays(-1);
                filterStartDate = startDate.ToString("dd/MM/yyyy");
                filterFinnishDate = finnishDate.ToString("dd/MM/yyyy");
            }

            if (!string.IsNullOrEmpty(optRange) && optRange == "year")
            {
                // First to last day of the current year; on 17 March it gives 1 January to 31
                // December.
                startDate = DateTime.Today.Date.AddDays(-(DateTime.Today.Day - 1));
                startDate = startDate.AddMonths(-(startDate.Month - 1));
                finnishDate = startDate.AddYears(1).AddDays(-1);
                filterStartDate = startDate.ToString("dd/MM/yyyy");
                filterFinnishDate = finnishDate.ToString("dd/MM/yyyy");
            }

            if (!string.IsNullOrEmpty(optRange) && optRange == "dates")
            {
                // If parsing fails the bound falls back to DateTime.MinValue, while the non-empty
                // string keeps that bound active in the query.
                if (!string.IsNullOrEmpty(filterStartDate))
                {
                    DateTime.TryParseExact(filterStartDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out startDate);
                }

                if (!string.IsNullOrEmpty(filterFinnishDate))
                {
                    DateTime.TryParseExact(filterFinnishDate, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out finnishDate);
                }
            }
            
            // Each clause is skipped when its filter is empty; non-admins only ever see their own
            // imputations.
            var imputationsWhere = imputationData.Where(c => (string.IsNullOrEmpty(filterStartDate) || c.StartDate >= startDate) && (string.IsNullOrEmpty(filterFinnishDate) || c.FinnishDate <= finnishDate)
                && (!idOrgUnit.Any() || c.Employee.OrganizationalUnits.Any(x => idOrgUnit.Contains(x.IdOrganizationalUnit)))
                && (string.IsNullOrEmpty(idCustomer) || c.Task.Project.Customer.Id.ToString().Equals(idCustomer))
                && (string.IsNullOrEmpty(idProject) || c.Task.IdProject.ToString().Equals(idProject))
                && (string.IsNullOrEmpty(idTask) || c.IdTask.ToString().Equals(idTask))
                && (string.IsNullOrEmpty(idEmployee) || c.IdEmployee.ToString().Equals(idEmployee))
                && (isAdmin || c.Employee.IdEmployee.Equals(userId)));

            // The default order is newest start date first; a valid sort argument below replaces
            // it rather than adding to it.
            IQueryable<Imputation> imputations = imputationsWhere.OrderByDescending(p => p.StartDate).Include(e => e.Employee).Include(c => c.Task.Project.Customer);

            // The sort string has the form "Field-direction", such as "EmployeeName-asc"; display
            // names are mapped to navigation paths.
            if (sort != null && sort.Contains('-'))
            {
                var field = sort.Split('-')[0];
                var direction = sort.Split('-')[1];

                if (field == "EmployeeName")
                {
                    field = "Employee.Name";
                }
                else if (field == "ProjectName")
                {
                    field = "Task.Project.Name";
                }
                else if (field == "TaskName")
                {
                    field = "Task.Name";
                }
                else if (field == "CustomerName")
                {
                    field = "Task.Project.Customer.Name";
                }

                // Any direction other than "asc" or "desc" keeps the default order.
                if (direction == "asc")
                {
                    imputations = imputations.OrderByDynamic(field);
                }
                else if (direction == "desc")
                {
                    imputations = imputations.OrderByDescendingDynamic(field);
                }
            }

            // The total counts every filtered row, before paging.
            total = imputations.Count();
            // A page size of zero returns all rows on one page.
            pageSize = pageSize == 0 ? total : pageSize;
            // Pages start at 1; page 3 with size 20 skips 40 rows.
            imputations = imputations.Skip((page - 1) * pageSize).Take(pageSize);

            return Policy.Execute(() => imputations);
        }

        /// <summary>
        /// Gets all the imputations made in a specific task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public IEnumerable<Entities.Imputation> GetByTask(Entities.Task task)
        {
            return Policy.Execute(() => Repository.Get(h => h.IdTask == task.IdTask));
        }

        /// <summary>
        /// Gets all the imputations made by a specific employee
        /// </summary>
        /// <param name="employee">Instance of <see cref="Entities.Employee"/></param>
        /// <returns></returns>
        public IEnumerable<Entities.Imputation> GetByEmployee(Employee employee)
        {
            return Policy.Execute(() => Repository.Get(h => h.IdEmployee == employee.IdEmployee));
        }

        /// <summary>
        /// Gets all the imputations made by a specific task of a specific employee in a specific date
        /// </summary>
        /// <param name="idEmployee">ID of the employee</param>
        /// <param name="startDate">Date range at start</param>
        /// <param name="finnishDate">Date range at end</param>
        /// <returns></returns>
        public IEnumerable<Entities.Imputation> GetByIdEmployeeAndDates(Guid idEmployee, DateTime startDate, DateTime finnishDate)
        {
            // Selects imputations that start inside the range, whatever their end, with task,
            // project and customer loaded.
            return Policy.Execute(() => Repository.Query(h => h.IdEmployee == idEmployee
                                                                && h.StartDate >= startDate && h.StartDate <= finnishDate).
                                                                Include(x => x.Task). 
                                                                Include(x => x.Task.Project).
                                                                Include(x=>x.Task.Project.Customer).ToList());
        }

        /// <summary>
        /// Gets all the imputations made by a specific task of a specific employee in a specific date
        /// </summary>
        /// <param name="employee">Instance of <see cref="Entities.Employee"/></param>
        /// <param name="startDate">Date range at start</param>
        /// <param name="finnishDate">Date range at end</param>
        /// <returns></returns>
        public IEnumerable<Entities.Imputation> GetByEmployeeAndDates(Employee employee, DateTime startDate, DateTime finnishDate)
        {
            // Selects imputations that span the whole given range, starting on or before startDate
            // and ending on or after endDate.
            return Policy.Execute(() => Repository.Get(h => h.IdEmployee == employee.IdEmployee
                                                                && h.StartDate <= startDate && h.FinnishDate >= finnishDate));
        }

        /// <summary>
        /// An idCustomer of 0 turns off the customer filter; the task and project are loaded.
        /// </summary>
        public List<Entities.Imputation> GetByIdEmployeeDatesAndIdCustomer(Guid idEmployee, DateTime startDate, DateTime endDate, int idCustomer = 0)
        {
            // Only imputations that lie fully inside the range are returned.
            return Repository.Query(f => f.IdEmployee == idEmployee
                        && f.StartDate >= startDate && f.FinnishDate <= endDate && (idCustomer == 0 || f.Task.Project.IdCustomer == idCustomer), null, "Task.Project").ToList();
        }
        public List<Entities.Imputation> GetAbsencesByIdEmployeeAndDates(Guid idEmployee, DateTime startDate, DateTime endDate)
        {
            return Repository.Query(f => (f.Task.IdProject == 105 || f.Task.IdProject == 126)
                        && f.IdEmployee == idEmployee
                        && f.StartDate >= startDate && f.FinnishDate <= endDate).ToList();
        }

        /// <summary>
        /// Returns null when the employee has no imputations.
        /// </summary>
        public Entities.Imputation GetLastImputationByIdEmployee(Guid idEmployee)
        {
            return Repository.Get(f => f.IdEmployee == idEmployee).OrderByDescending(x => x.StartDate).FirstOrDefault();
        }

        /// <summary>
        /// Gets the productive hours that an employee must make depending on the calendar he has assigned in that specific day
        /// </summary>
        /// <param name="checkDay"></param>
        /// <param name="userCalendar"></param>
        /// <returns>Total work hours of an employee</returns>
        public double GetDayProductiveHours(DateTime checkDay, Entities.Calendar userCalendar)
        {
            // Returns 0 on a non-working day, or when no timetable or weekday entry applies.
            double hoursDay = 0;
            // Non-working days match on day and month only, so they recur every year.
            if (userCalendar.CalendarNonWorkingDays == null || !userCalendar.CalendarNonWorkingDays.Any(x => x.Day == checkDay.Day && x.Month == checkDay.Month))
            {
                CalendarTimeTable timeTable;

                // A dated exception timetable wins over the base one. Ranges are compared by month
                // and day; a range that wraps past 31 December never matches.
                Func<CalendarTimeTable, bool> coversCheckDay = x => x.ExceptionOverId.HasValue
                                && (x.InitMonth < checkDay.Month || x.InitMonth == checkDay.Month && x.InitDay <= checkDay.Day)
                                && (x.EndMonth > checkDay.Month || x.EndMonth == checkDay.Month && x.EndDay >= checkDay.Day);

                if (userCalendar.CalendarTimeTables.Any(coversCheckDay))
                {
                    timeTable = userCalendar.CalendarTimeTables.FirstOrDefault(coversCheckDay);
                }
                else
                {
                    timeTable = userCalendar.CalendarTimeTables.FirstOrDefault(x => !x.ExceptionOverId.HasValue);
                }

                if (timeTable != null && timeTable.TimeTableDays != null)
                {
                    var calendarTimeTableDay = timeTable.TimeTableDays.FirstOrDefault(x => x.DayOfWeek == checkDay.DayOfWeek);

                    if (calendarTimeTableDay != null)
                    {
                        double hoursBetween = 0;
                        // A day has up to two shifts; 09:00–14:00 plus 15:00–18:00 gives 8 hours.
                        if (calendarTimeTableDay.InitTime1.HasValue && calendarTimeTableDay.EndTime1.HasValue)
                        {
                            hoursBetween = (calendarTimeTableDay.EndTime1.Value - calendarTimeTableDay.InitTime1.Value).TotalHours;
                            hoursDay += hoursBetween;
                        }

                        if (calendarTimeTableDay.InitTime2.HasValue && calendarTimeTableDay.EndTime2.HasValue)
                        {
                            hoursBetween = (calendarTimeTableDay.EndTime2.Value - calendarTimeTableDay.InitTime2.Value).TotalHours;
                            hoursDay += hoursBetween;
                        }
                    }
                }
            }

            return hoursDay;
        }


        /// <summary>
        /// Gets all hours that an employee has worked in a period of time
        /// </summary>
        /// <param name="idEmployee">ID of the employee</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <returns></returns>
        public double GetImputationHours(Guid idEmployee, DateTime startDate, DateTime endDate)
        {
            // DefaultIfEmpty makes the sum 0 rather than failing when there are no rows.
            return Repository.Query(f => f.IdEmployee == idEmployee && f.FinnishDate <= endDate && f.StartDate >= startDate).Select(x => x.Hours).DefaultIfEmpty().Sum();
        }

        /// <summary>
        /// Checks if the employee has any imputation overlapping the given period of time
        /// </summary>
        /// <param name="idEmployee">ID of the employee</param>
        /// <param name="startDate">Start date</param>
        /// <param name="endDate">End date</param>
        /// <returns></returns>
        public bool ExistsImputation(Guid idEmployee, DateTime startDate, DateTime endDate)
        {
            // The ranges overlap when each one starts no later than the other ends; touching
            // endpoints count as overlap.
            return Repository.Query(f => f.IdEmployee == idEmployee && f.StartDate <= endDate && f.FinnishDate >= startDate).Any();
        }

        /// <summary>
        /// Returns the first value for the key, or an empty string if the key is missing or the
        /// collection is null.
        /// </summary>
        private string GetFilterValue(NameValueCollection filters, string value)
        {
            try
            {
                return filters.GetValues(value).First();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
