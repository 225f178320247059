/*
 * Builds a customer, a project under it, an employee, a task whose group contains the employee,
 * and an imputation of the given hours for today, all through business objects that share one
 * InMemoryUnitOfWork. Each is saved before the next step reads its id. It then prints the ERP
 * codes, a filtered project search with its count, and the employee's hours for today.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Elnetro.WorkTracker.Stubs;

namespace Elnetro.WorkTracker.Example
{
    /// <summary>
    /// Books hours on a customer's project through the business layer, over the in-memory stand-in
    /// for the database. Arguments: [customer] [project] [hours].
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var customerName = args.Length > 0 ? args[0] : "Acme";
            var projectName = args.Length > 1 ? args[1] : "web shop";
            // Invariant culture so that "7.5" parses alike under every locale; text that is not a
            // number throws.
            var hours = args.Length > 2 ? double.Parse(args[2], CultureInfo.InvariantCulture) : 7.5;
            var today = DateTime.Today;

            using (var unitOfWork = new InMemoryUnitOfWork())
            {
                var customer = new CustomerBll(unitOfWork).InsertCustomer(new Customer { Name = customerName });

                var projects = new ProjectBll(unitOfWork);
                var project = new Project { Name = projectName, IdCustomer = customer.Id, ActiveRow = true, StartDate = today };
                projects.Insert(project);
                // Saved here, before project.Id is read for the task and the group.
                projects.Save();

                var employees = new EmployeeBll(unitOfWork);
                var employee = new Employee
                {
                    IdEmployee = Guid.NewGuid(),
                    Name = "Ana",
                    Surname = "García",
                    EnterpriseEmail = "ana@example.test",
                    AdmissionDate = today,
                    ERPCode = new ErpCodeBll(unitOfWork).GetNextERPCode(today)
                };
                // The employee is set as their own manager, as no other employee exists.
                employee.IdManager = employee.IdEmployee;
                employees.Insert(employee);
                employees.Save();

                // The group is not saved on its own; it goes in with the task through
                // ProjectGroups.
                var group = new ProjectGroup { Name = "Team", IdProject = project.Id, Employees = new List<Employee> { employee } };
                var task = new Task { Name = "Development", IdProject = project.Id, ActivatedRow = true, CreationDate = today, ProjectGroups = new List<ProjectGroup> { group } };
                var tasks = new TaskBll(unitOfWork);
                tasks.Insert(task);
                tasks.Save();

                var imputations = new ImputationBll(unitOfWork);
                imputations.Insert(new Imputation { IdEmployee = employee.IdEmployee, IdTask = task.IdTask, CreationDate = today, StartDate = today, FinnishDate = today, Hours = hours });
                imputations.Save();

                Console.WriteLine($"Customer {customer.Name}: ERP code {customer.ErpCode}");
                Console.WriteLine($"Project {project.Name}: ERP code {project.ERPCode}");
                Console.WriteLine($"Employee {employee.Name} {employee.Surname}: ERP code {employee.ERPCode}");

                // total receives the count of matches and is printed ahead of the listed projects.
                var found = projects.GetByFilters(null, 1, 10, null, null, null, projectName, false, customer.Id,
                    employee.IdEmployee.ToString(), true, false, false, out var total);
                Console.WriteLine($"Projects of {customer.Name} named \"{projectName}\" where {employee.Name} takes part: {total}"
                    + string.Concat(found.Select(p => $"{Environment.NewLine}  {p.ERPCode} {p.Name} ({p.Customer.Name}), tasks: {string.Join(", ", p.Tasks.Select(t => t.Name))}")));

                // Invariant culture prints a fractional total such as 7.5 with a point whatever
                // the locale.
                Console.WriteLine($"Hours booked by {employee.Name} today: {imputations.GetImputationHours(employee.IdEmployee, today, today).ToString(CultureInfo.InvariantCulture)}");
            }
        }
    }
}
