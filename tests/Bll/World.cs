/*
 * Fills an InMemoryUnitOfWork with a small company for each test that builds a World, and offers
 * helpers to add rows, employees, calendars, calendar periods and imputations. Plain rows go in
 * through Add, which inserts each under its runtime type and then saves once; customers and
 * projects go through their business objects so that code under test sets their values, such as
 * the project's ERP number. Ids of new rows are read only after the Save that stores them, so the
 * constructor saves before setting Ana's location from Office.Id. All dates hang on Year, the
 * current year, so checks written against Year and YearDigits hold in any year.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Elnetro.WorkTracker.Stubs;

namespace Elnetro.WorkTracker.Tests.Bll
{
    /// <summary>
    /// A small company in the in-memory store: two units, a location, a boss who manages himself
    /// and two employees, one customer with a project (group, tasks, manager) and a calendar.
    /// </summary>
    internal class World
    {
        /// <summary>
        /// Read from today's date when the type is first used, so tests compare against this rather
        /// than fixed years.
        /// </summary>
        public static readonly int Year = DateTime.Today.Year;
        /// <summary>
        /// Last two digits of the year, zero-padded: 2025 gives "25" and 2005 gives "05".
        /// </summary>
        public static readonly string YearDigits = (Year % 100).ToString("00");
        /// <summary>
        /// Counts employees made by NewEmployee, giving each the next four-digit suffix of its ERP
        /// code.
        /// </summary>
        private int _employees;

        public readonly InMemoryUnitOfWork UnitOfWork = new InMemoryUnitOfWork();
        public readonly OrganizationalUnit Sales = new OrganizationalUnit { Name = "Sales", ErpCode = "U1" };
        public readonly OrganizationalUnit Works = new OrganizationalUnit { Name = "Works", ErpCode = "U2" };
        public readonly Location Office = new Location { Name = "Main office" };
        public readonly WorkdayType FullTime = new WorkdayType { Name = "Full time", YearlyProductiveHours = 1760 };
        public readonly Employee Boss;
        public readonly Employee Ana;
        public readonly Employee Luis;
        public readonly Customer Customer;
        public readonly Project Project;
        public readonly ProjectGroup Group;
        public readonly Task Design;
        public readonly Task Build;
        public readonly Calendar Calendar;

        public World()
        {
            // Saved before any employee is made, since NewEmployee reads the unit's Id for the
            // unit membership row.
            Add(Sales, Works, Office, FullTime);
            // Boss has no manager and no unit, so NewEmployee makes him his own manager.
            Boss = NewEmployee("Boss", "Mayor", "boss@example.test", null);
            Ana = NewEmployee("Ána", "García", "ana@example.test", Boss, Sales);
            Luis = NewEmployee("Luis", "Pérez", "luis@example.test", Boss, Works);
            Ana.IdLocation = Office.Id;
            // Luis's leaving date is the same day as his admission date, 1 January of this year.
            Luis.FireDate = new DateTime(Year, 1, 1);
            // Saves the location and leaving date set after the employees were inserted.
            UnitOfWork.Save();

            // Inserted through CustomerBll so its Id is known before the project refers to it.
            Customer = new CustomerBll(UnitOfWork).InsertCustomer(new Customer { Name = "Acme" });
            Project = new Project { Name = "web shop", IdCustomer = Customer.Id, ActiveRow = true, StartDate = new DateTime(Year, 1, 1) };
            var projects = new ProjectBll(UnitOfWork);
            // Goes through ProjectBll so its ERP code is numbered; being first, it takes number
            // 0001 of the year.
            projects.Insert(Project);
            projects.Save();
            Design = new Task { Name = "Design", IdProject = Project.Id, ActivatedRow = true };
            Build = new Task { Name = "Build", IdProject = Project.Id, ActivatedRow = true };
            // Only Design is in the group; Build belongs to the project but to no group.
            Group = new ProjectGroup { Name = "Team", IdProject = Project.Id, Employees = new List<Employee> { Ana }, Tasks = new List<Task> { Design } };
            Add(Design, Build, Group, new ProjectManager { IdProject = Project.Id, IdEmployee = Ana.IdEmployee, IsResp = true });

            Calendar = NewCalendar("Sales " + Year, Year);
        }

        public void Add(params object[] rows)
        {
            foreach (var row in rows)
            {
                // AddOne is called through reflection with each row's runtime type, because
                // RepositoryFor with the static type object would not pick the right repository;
                // GetMethod without binding flags finds only public methods, so AddOne must stay
                // public.
                typeof(World).GetMethod(nameof(AddOne)).MakeGenericMethod(row.GetType()).Invoke(this, new[] { row });
            }

            // One Save after all inserts, so rows passed together are stored together.
            UnitOfWork.Save();
        }

        public void AddOne<T>(T row) where T : class => UnitOfWork.RepositoryFor<T>().Insert(row);

        /// <summary>
        /// The employee as another query reads it: another object for the same row.
        /// </summary>
        public Employee ReadBack(Employee employee) =>
            UnitOfWork.RepositoryFor<Employee>().Query(e => e.IdEmployee == employee.IdEmployee).AsNoTracking().Single();

        public Employee NewEmployee(string name, string surname, string email, Employee manager, OrganizationalUnit unit = null)
        {
            var employee = new Employee
            {
                IdEmployee = Guid.NewGuid(),
                Name = name,
                Surname = surname,
                EnterpriseEmail = email,
                ERPCode = YearDigits + (++_employees).ToString("0000"),
                AdmissionDate = new DateTime(Year, 1, 1)
            };
            // A null manager makes the employee his own manager, as Boss is.
            employee.IdManager = (manager ?? employee).IdEmployee;
            var employees = new EmployeeBll(UnitOfWork);
            employees.Insert(employee);
            if (unit != null)
            {
                // The unit link marks the employee as its responsible only when no manager was
                // given.
                employees.Insert(new OrganizationalUnitEmployee { IdEmployee = employee.IdEmployee, IdOrganizationalUnit = unit.Id, IsResponsible = manager == null });
            }

            // Saves the employee and any unit link in one Save.
            employees.Save();
            return employee;
        }

        /// <summary>
        /// Monday to Friday, 9:00-14:00 and 15:00-18:00, with New Year's Day and 6 January off.
        /// </summary>
        public Calendar NewCalendar(string name, int year)
        {
            var calendar = new Calendar
            {
                Name = name,
                Year = year.ToString(),
                IdOrganizationalUnit = Sales.Id,
                IdWorkdayType = FullTime.Id,
                CalendarNonWorkingDays = new List<CalendarNonWorkingDays>
                {
                    new CalendarNonWorkingDays { Day = 1, Month = 1, Name = "New Year" },
                    new CalendarNonWorkingDays { Day = 6, Month = 1, Name = "Epiphany" }
                },
                CalendarTimeTables = new List<CalendarTimeTable> { WeekTimeTable("Year", 1, 1, 31, 12, 9, 14, 15, 18) }
            };
            // Add stores the calendar with its non-working days and time table.
            Add(calendar);
            return calendar;
        }

        public static CalendarTimeTable WeekTimeTable(string label, byte initDay, byte initMonth, byte endDay, byte endMonth,
            int from1, int to1, int? from2 = null, int? to2 = null)
        {
            var days = new List<CalendarTimeTableDay>();
            // DayOfWeek runs Sunday = 0 to Saturday = 6, so this loop covers Monday to Friday and
            // leaves the weekend out.
            for (var day = DayOfWeek.Monday; day <= DayOfWeek.Friday; day++)
            {
                // With 9, 14, 15 and 18 each day has two spans, 9:00-14:00 and 15:00-18:00, eight
                // hours in all; without from2 and to2 the second span stays null.
                days.Add(new CalendarTimeTableDay
                {
                    DayOfWeek = day,
                    InitTime1 = TimeSpan.FromHours(from1),
                    EndTime1 = TimeSpan.FromHours(to1),
                    InitTime2 = from2.HasValue ? TimeSpan.FromHours(from2.Value) : (TimeSpan?)null,
                    EndTime2 = to2.HasValue ? TimeSpan.FromHours(to2.Value) : (TimeSpan?)null
                });
            }

            return new CalendarTimeTable { Label = label, InitDay = initDay, InitMonth = initMonth, EndDay = endDay, EndMonth = endMonth, TimeTableDays = days };
        }

        public CalendarEmployee Assign(Employee employee, Calendar calendar, DateTime start, DateTime end)
        {
            var period = new CalendarEmployee { IdEmployee = employee.IdEmployee, IdCalendar = calendar.Id, StartDate = start, EndDate = end };
            Add(period);
            return period;
        }

        public Imputation Imputation(Employee employee, Task task, DateTime day, double hours)
        {
            // One day for creation, start and finish, so each imputation counts for that day only.
            var imputation = new Imputation { IdEmployee = employee.IdEmployee, IdTask = task.IdTask, CreationDate = day, StartDate = day, FinnishDate = day, Hours = hours };
            Add(imputation);
            return imputation;
        }
    }
}
