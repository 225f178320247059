/*
 * Exercises the customer and location business classes against a World fixture, so every test
 * starts from the same seeded data. In that data the active customer Acme has one project, and the
 * main office has one employee. The customer tests check code numbering and activation on insert,
 * that updates keep the stored creation date, and that deletion only deactivates a row. The
 * location test checks employee counts and name clashes that ignore case.
 */
using System;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class CustomerTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so this fixture and the business
        /// object built on its unit of work are never shared between tests.
        /// </summary>
        private readonly World _world = new World();
        private readonly CustomerBll _customers;

        public CustomerTests()
        {
            _customers = new CustomerBll(_world.UnitOfWork);
        }

        [Fact]
        public void InsertCustomer_gives_the_next_erp_code_of_the_year_and_marks_it_active_today()
        {
            // ActiveRow is passed as false to show that insert overrides it. The seeded customer
            // already holds the year digits plus 0001, so Zeta gets 0002.
            var zeta = _customers.InsertCustomer(new Customer { Name = "Zeta", ActiveRow = false });

            Assert.Equal(World.YearDigits + "0001", _world.Customer.ErpCode);
            Assert.Equal(World.YearDigits + "0002", zeta.ErpCode);
            Assert.True(zeta.ActiveRow);
            Assert.Equal(DateTime.Today, zeta.CreationDate.Date);
            // Assert.Same shows that GetById returns the tracked instance itself, even when the
            // Projects include is requested.
            Assert.Same(zeta, _customers.GetById(zeta.Id, "Projects"));
        }

        [Fact]
        public void UpdateCustomer_keeps_the_stored_creation_date()
        {
            var created = _world.Customer.CreationDate;
            // The edited copy carries a creation date of 2000-01-01, which the update must ignore
            // in favour of the stored date.
            var edited = new Customer { Id = _world.Customer.Id, Name = "Acme Ltd", ErpCode = _world.Customer.ErpCode, ActiveRow = true, CreationDate = new DateTime(2000, 1, 1) };

            _customers.UpdateCustomer(edited);

            var stored = _customers.GetById(_world.Customer.Id, "");
            Assert.Equal("Acme Ltd", stored.Name);
            Assert.Equal(created, stored.CreationDate);
            // Updating an Id with no stored row throws InvalidOperationException instead of
            // inserting a new row.
            Assert.Throws<InvalidOperationException>(() => _customers.UpdateCustomer(new Customer { Id = 999, Name = "Ghost" }));
        }

        [Fact]
        public void DeleteCustomer_only_deactivates_it_so_lists_of_active_customers_drop_it()
        {
            var zeta = _customers.InsertCustomer(new Customer { Name = "Zeta" });
            var beta = _customers.InsertCustomer(new Customer { Name = "Beta" });
            // GetAll returns active customers ordered by name, so Beta sorts between Acme and Zeta
            // whatever the insert order.
            Assert.Equal(new[] { "Acme", "Beta", "Zeta" }, _customers.GetAll().Select(c => c.Name));

            _customers.DeleteCustomer(beta);

            Assert.Equal(new[] { "Acme", "Zeta" }, _customers.GetAll().Select(c => c.Name));
            Assert.False(_customers.GetById(beta.Id, "").ActiveRow);
            // GetByFilters still counts the deactivated customer, so the total is 3, and the
            // single row on page 1 of size 1 is Beta.
            Assert.Equal(new[] { "Beta" }, _customers.GetByFilters(1, 1, out var total).Select(c => c.Name));
            Assert.Equal(3, total);
            // Only Acme has a project, so Zeta and the deactivated Beta are left out.
            Assert.Equal(new[] { "Acme" }, _customers.GetCustomersWithProjects().Select(c => c.Name));
            Assert.Single(_customers.GetCustomersWithProjects().Single().Projects);
        }

        [Fact]
        public void Locations_count_their_employees_and_refuse_a_repeated_name()
        {
            var locations = new LocationBll(_world.UnitOfWork);
            var annex = new Location { Name = "Annex" };
            locations.Insert(annex);
            locations.Save();

            Assert.Equal(1, locations.CountEmployees(_world.Office.Id));
            Assert.Equal(0, locations.CountEmployees(annex.Id));
            // An unknown location Id counts zero rather than throwing.
            Assert.Equal(0, locations.CountEmployees(999));
            // IsRepeated compares names ignoring case and skips the location whose Id is passed.
            // The office's own name therefore clashes for the annex but not for the office itself.
            Assert.True(locations.IsRepeated(annex.Id, "MAIN OFFICE"));
            Assert.False(locations.IsRepeated(_world.Office.Id, "Main office"));
            Assert.Same(_world.Ana, locations.GetById(_world.Office.Id, "Employees").Employees.Single());
        }
    }
}
