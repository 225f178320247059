/*
 * Exercises ProjectBll and the group, manager, responsible and task business objects against the
 * in-memory store that World fills. The constructor adds two projects on top of World's open "web
 * shop" project for its customer. One is an open "Mobile app" project for a second customer, with
 * Luis as responsible and top responsible. The other is a closed "Old web" project whose only
 * group holds Luis. xUnit builds a new ProjectTests, and so a new World, for each test, so rows
 * added or changed in one test never reach another. Filter wraps GetByFilters so each check names
 * only the arguments it changes and compares project names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class ProjectTests
    {
        private readonly World _world = new World();
        private readonly ProjectBll _projects;
        private readonly Customer _zeta;
        private readonly Project _app;
        private readonly Project _old;

        public ProjectTests()
        {
            // Shares World's unit of work so projects, customers and the fixture's rows live in
            // one store.
            _projects = new ProjectBll(_world.UnitOfWork);
            _zeta = new CustomerBll(_world.UnitOfWork).InsertCustomer(new Customer { Name = "Zeta" });
            _app = NewProject("Mobile app", _zeta);
            _old = NewProject("Old web", _world.Customer);
            // Set after the Save in NewProject; the later queries still see it because the store
            // hands back these same objects, as the Assert.Same checks below show.
            _old.CloseDate = new DateTime(World.Year - 1, 12, 31);
            // Gives Luis both roles on "Mobile app" and puts him in a group of the closed "Old
            // web", so the role and participant filters each have a distinct answer.
            _world.Add(new ProjectManager { IdProject = _app.Id, IdEmployee = _world.Luis.IdEmployee, IsResp = true, IsMaxResp = true },
                new ProjectGroup { Name = "Old team", IdProject = _old.Id, Employees = new List<Employee> { _world.Luis } });
        }

        private Project NewProject(string name, Customer customer)
        {
            // The ERPCode given here is expected to be overwritten by Insert, as the first test
            // checks.
            var project = new Project { Name = name, IdCustomer = customer.Id, ActiveRow = true, ERPCode = "mine" };
            _projects.Insert(project);
            // Saved per project so each insert takes the next number of the year in order.
            _projects.Save();
            return project;
        }

        private IEnumerable<string> Filter(string sort = null, int page = 1, int pageSize = 10, string code = null, string name = null,
            bool closed = false, int? customerId = null, Employee employee = null, bool participant = false, bool responsible = false, bool maxResponsible = false)
        {
            // The employee goes in as the text of its id, and a null employee passes null so no
            // employee filter applies; the total count is discarded.
            return _projects.GetByFilters(sort, page, pageSize, null, null, code, name, closed, customerId, employee?.IdEmployee.ToString(),
                participant, responsible, maxResponsible, out _).Select(p => p.Name);
        }

        [Fact]
        public void Insert_numbers_the_projects_of_the_year_over_any_code_given()
        {
            // World's project is inserted first, so with YearDigits "25" the three codes are
            // "250001", "250002" and "250003", whatever code was supplied.
            Assert.Equal(World.YearDigits + "0001", _world.Project.ERPCode);
            Assert.Equal(World.YearDigits + "0002", _app.ERPCode);
            Assert.Equal(World.YearDigits + "0003", _old.ERPCode);
        }

        [Fact]
        public void GetByFilters_filters_code_words_closed_customer_and_roles_then_sorts_and_pages()
        {
            // Closed projects are left out by default, and the expected order is not insertion
            // order.
            Assert.Equal(new[] { "Mobile app", "web shop" }, Filter());
            // closed: true adds closed projects to the open ones rather than returning only closed
            // ones.
            Assert.Equal(new[] { "Mobile app", "Old web", "web shop" }, Filter(closed: true));
            // Matching is by words, case-insensitive, in any order, with the doubled space
            // ignored.
            Assert.Equal(new[] { "web shop" }, Filter(name: "Shop  WEB"));
            // Every word must occur in the same name, so words spread over two projects match
            // nothing.
            Assert.Empty(Filter(name: "shop mobile"));
            Assert.Equal(new[] { "Mobile app" }, Filter(code: World.YearDigits + "0002"));
            Assert.Equal(new[] { "Old web", "web shop" }, Filter(closed: true, customerId: _world.Customer.Id));
            Assert.Equal(new[] { "web shop" }, Filter(employee: _world.Ana, participant: true));
            // Luis's only group is on the closed project, so closed must be true to find it.
            Assert.Equal(new[] { "Old web" }, Filter(closed: true, employee: _world.Luis, participant: true));
            Assert.Equal(new[] { "Mobile app" }, Filter(employee: _world.Luis, responsible: true, maxResponsible: true));
            // Ana is responsible for "web shop" but not top responsible, so the top-responsible
            // filter excludes it.
            Assert.Empty(Filter(employee: _world.Ana, maxResponsible: true));
            // With no role flag set, passing an employee narrows nothing and gives the same list
            // as Filter().
            Assert.Equal(new[] { "Mobile app", "web shop" }, Filter(employee: _world.Boss));

            // Sorting by client compares customer names, so Zeta's project comes first descending
            // and last ascending.
            Assert.Equal("Mobile app", Filter(sort: "Client-desc", closed: true).First());
            Assert.Equal("Mobile app", Filter(sort: "Client-asc", closed: true).Last());
            // Ascending by name the closed list is "Mobile app", "Old web", "web shop", so page 2
            // of size 1 holds the second.
            Assert.Equal(new[] { "Old web" }, Filter(sort: "Name-asc", page: 2, pageSize: 1, closed: true));
            // The out total counts all three matches, not the one row on the requested page.
            _projects.GetByFilters("Name-desc", 3, 1, null, null, null, null, true, null, null, false, false, false, out var total);
            Assert.Equal(3, total);
        }

        [Fact]
        public void Projects_are_found_by_id_name_employee_and_customer()
        {
            var project = _projects.GetById(_world.Project.Id);
            // GetById loads the project's groups with their tasks; World's "Team" group holds only
            // Design.
            Assert.Equal("Design", project.ProjectGroups.Single().Tasks.Single().Name);
            Assert.Null(_projects.GetById(999));
            Assert.Same(_app, _projects.GetByName("MOBILE APP"));
            // Luis manages "Mobile app" and is in a group of the closed "Old web", yet only
            // "Mobile app" is expected.
            Assert.Equal(new[] { _app }, _projects.GetByEmployee(_world.Luis));
            // The boolean decides whether closed projects of the customer are included.
            Assert.Equal(new[] { "Old web", "web shop" }, _projects.GetByCustomerId(_world.Customer.Id, true).Select(p => p.Name));
            Assert.Equal(new[] { "web shop" }, _projects.GetByCustomerId(_world.Customer.Id, false).Select(p => p.Name));
            Assert.Equal(new[] { _old }, _projects.GetByCustomerAndName(_world.Customer.Id, "OLD WEB"));
        }

        [Fact]
        public void GetByEmployeeAndCustomer_needs_a_group_or_with_tasks_only_a_task_group()
        {
            // This group on "Mobile app" has no tasks, which the fourth argument below turns on.
            var mobileGroup = new ProjectGroup { Name = "App team", IdProject = _app.Id, Employees = new List<Employee> { _world.Ana } };
            _world.Add(mobileGroup);

            Assert.Equal(new[] { _world.Project }, _projects.GetByEmployeeAndCustomer(_world.Customer.Id, _world.Ana.IdEmployee, false));
            Assert.Equal(new[] { _app }, _projects.GetByEmployeeAndCustomer(_zeta.Id, _world.Ana.IdEmployee, false));
            // With the fourth argument true a group without tasks no longer counts, so "Mobile
            // app" drops out.
            Assert.Empty(_projects.GetByEmployeeAndCustomer(_zeta.Id, _world.Ana.IdEmployee, false, true));
            Assert.Equal(new[] { _world.Project }, _projects.GetByEmployeeAndCustomer(_world.Customer.Id, _world.Ana.IdEmployee, false, true));
            Assert.Empty(_projects.GetByEmployeeAndCustomer(_world.Customer.Id, _world.Luis.IdEmployee, false));
            // Luis's only group is on the closed project, which appears only when the third
            // argument allows closed ones.
            Assert.Equal(new[] { _old }, _projects.GetByEmployeeAndCustomer(_world.Customer.Id, _world.Luis.IdEmployee, true));
        }

        [Fact]
        public void GetForSummary_keeps_open_projects_this_year_and_worked_ones_in_the_years_and_months_asked()
        {
            // Both end dates fall in the previous year, so neither project is open this year;
            // World's project keeps its start date of this year.
            _old.EndDate = new DateTime(World.Year - 1, 12, 31);
            _world.Project.EndDate = new DateTime(World.Year - 1, 6, 30);
            var oldTask = new Task { Name = "Fix", IdProject = _old.Id };
            _world.Add(oldTask);
            // Luis's only hours are on 10 March of last year, so month ranges starting at 3 find
            // them and a range starting at 4 does not.
            _world.Imputation(_world.Luis, oldTask, new DateTime(World.Year - 1, 3, 10), 4);
            _world.Imputation(_world.Ana, _world.Design, new DateTime(World.Year - 1, 5, 10), 4);

            // Names are sorted and joined so each check compares one string regardless of the
            // order returned.
            string Summary(Employee e, int[] years = null, int? from = null, int? to = null, bool closed = false) =>
                string.Join(",", _projects.GetForSummary(e.IdEmployee, years, from, to, closed).Select(p => p.Name).OrderBy(n => n));

            Assert.Equal("Old web", Summary(_world.Luis));
            Assert.Equal("Old web", Summary(_world.Luis, new[] { World.Year - 1 }, 3, 3));
            Assert.Equal("", Summary(_world.Luis, new[] { World.Year - 1 }, 4));
            Assert.Equal("web shop", Summary(_world.Ana, null, 5, 5));
            // Ana's hours are in May, so starting at June leaves nothing unless closed projects
            // are asked for, as the next line shows.
            Assert.Equal("", Summary(_world.Ana, null, 6));
            Assert.Equal("web shop", Summary(_world.Ana, null, 6, null, true));
            // Two years back has no hours and neither project is open that year, so even closed:
            // true gives nothing.
            Assert.Equal("", Summary(_world.Ana, new[] { World.Year - 2 }, null, null, true));
        }

        [Fact]
        public void Groups_and_managers_of_a_project()
        {
            var group = new ProjectGroupBll(_world.UnitOfWork).GetByIdProject(_world.Project.Id).Single();
            Assert.Equal(new[] { _world.Ana }, group.Employees);
            Assert.Same(_world.Project, group.Project);

            var managers = new ProjectManagerBll(_world.UnitOfWork);
            // Ana is the manager row on World's project, set up in World's constructor.
            Assert.Equal(_world.Project.Id, managers.GetByEmployee(_world.Ana).Single().IdProject);
            Assert.Same(_world.Luis, managers.GetByIdProject(_app.Id).Single().Employee);
            // Only employees who manage a project are listed, so Boss is absent.
            Assert.Equal(new[] { "Ána", "Luis" }, managers.GetEmployeesWithProject().Select(e => e.Name));
            // Two manager rows have IsResp: Ana on "web shop" and Luis on "Mobile app".
            Assert.Equal(2, new ResponsibleBll(_world.UnitOfWork).GetAll().Count(r => r.IsResp));
        }

        [Fact]
        public void Tasks_by_employee_by_employee_and_project_and_by_project()
        {
            var tasks = new TaskBll(_world.UnitOfWork);
            // A second group puts Ana on Design again and on Build, so Design reaches her through
            // two groups.
            _world.Add(new ProjectGroup { Name = "Builders", IdProject = _world.Project.Id, Employees = new List<Employee> { _world.Ana }, Tasks = new List<Task> { _world.Design, _world.Build } });

            // ReadBack gives a separate object for Ana, so the match is by id; Design appears
            // twice because no duplicates are removed across groups.
            Assert.Equal(new[] { "Build", "Design", "Design" }, tasks.GetByEmployee(_world.ReadBack(_world.Ana)).Select(t => t.Name).OrderBy(n => n));
            // Per project the tasks are listed once each, unlike GetByEmployee above.
            Assert.Equal(new[] { "Build", "Design" }, tasks.GetByEmployeeAndProject(_world.Project.Id, _world.Ana.IdEmployee).Select(t => t.Name));
            // Deactivating the row hides Build from this query while GetByIdProject below still
            // returns it.
            _world.Build.ActivatedRow = false;
            Assert.Equal(new[] { "Design" }, tasks.GetByEmployeeAndProject(_world.Project.Id, _world.Ana.IdEmployee).Select(t => t.Name));
            // Luis is in no group of World's project, so he gets no tasks there.
            Assert.Empty(tasks.GetByEmployeeAndProject(_world.Project.Id, _world.Luis.IdEmployee));
            Assert.Equal(new[] { "Build", "Design" }, tasks.GetByIdProject(_world.Project.Id).Select(t => t.Name).OrderBy(n => n));
        }
    }
}
