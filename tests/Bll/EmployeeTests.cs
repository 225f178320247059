/*
 * Tests the employee business class: lookups by login and guid, and a login cache that must see
 * later inserts and updates. It also covers filtered searches, checks for codes and mails in use,
 * and the list of employees for a year built from calendar assignments. Each test gets its own
 * World. In it Ana, whose Name is Ána, is in Sales at the main office, Luis is in Works, and both
 * have Boss as manager.
 */
using System;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class EmployeeTests
    {
        private readonly World _world = new World();
        private readonly EmployeeBll _employees;

        public EmployeeTests()
        {
            _employees = new EmployeeBll(_world.UnitOfWork);
        }

        [Fact]
        public void An_inserted_employee_is_found_by_login_and_by_guid()
        {
            // NewEmployee places Eva under Boss in Sales. Both lookups must return the very
            // instance that was inserted.
            var eva = _world.NewEmployee("Eva", "Ruiz", "eva@example.test", _world.Boss, _world.Sales);

            Assert.Same(eva, _employees.GetByLogin("eva@example.test"));
            Assert.Same(eva, _employees.GetByGuid(eva.IdEmployee));
            // Passing true loads the unit memberships, which carry the unit Id.
            Assert.Equal(_world.Sales.Id, _employees.GetByGuid(eva.IdEmployee, true).OrganizationalUnits.Single().IdOrganizationalUnit);
            Assert.True(_employees.GuidExists(eva.IdEmployee));
        }

        [Fact]
        public void The_login_cache_finds_at_once_an_employee_stored_or_changed_after_it_was_built()
        {
            // This first lookup runs before the stranger exists. That is what makes the next
            // lookup a test of whether the cache sees new rows.
            Assert.Same(_world.Ana, _employees.GetByLogin("ana@example.test"));
            var stranger = new Employee { IdEmployee = Guid.NewGuid(), EnterpriseEmail = "new@example.test", ERPCode = "X1" };
            // The stranger is made its own manager, with IdManager equal to its own guid.
            stranger.IdManager = stranger.IdEmployee;
            _world.Add(stranger);

            Assert.Same(stranger, _employees.GetByLogin("new@example.test"));
            Assert.Null(_employees.GetByLogin("nobody@example.test"));

            // The fire date is set on the entity that ReadBack returns and saved through Update
            // and Save. The login lookup afterwards must show the new date.
            var fired = _world.ReadBack(_world.Ana);
            fired.FireDate = DateTime.Today;
            _employees.Update(fired);
            _employees.Save();
            Assert.Equal(DateTime.Today, _employees.GetByLogin("ana@example.test").FireDate);
        }

        [Fact]
        public void An_unknown_guid_gives_null_or_throws_with_collections()
        {
            Assert.Null(_employees.GetByGuid(Guid.NewGuid()));
            // When collections are requested, an unknown guid throws InvalidOperationException
            // instead of returning null.
            Assert.Throws<InvalidOperationException>(() => _employees.GetByGuid(Guid.NewGuid(), true));
            Assert.False(_employees.GuidExists(Guid.NewGuid()));
        }

        [Fact]
        public void GetByFilters_searches_names_ignoring_accents_and_filters_status_manager_unit_and_location()
        {
            // This local helper joins the names in sorted order, so the assertions do not depend
            // on result order.
            string Names(System.Collections.Generic.IEnumerable<Employee> list) => string.Join(",", list.Select(e => e.Name).OrderBy(n => n));

            // "ana" matches Ána, so the name search ignores accents. The result comes back with
            // its Manager and Location loaded.
            var ana = _employees.GetByFilters("ana", null, null, null, (int?)null, null).Single();
            Assert.Equal(_world.Ana.IdEmployee, ana.IdEmployee);
            Assert.Equal("Boss", ana.Manager.Name);
            Assert.Equal("Main office", ana.Location.Name);
            // The second text filter matches Luis on "perez".
            Assert.Equal("Luis", Names(_employees.GetByFilters(null, "perez", null, null, (int?)null, null)));
            // Status filters are passed as numbers: 1 matches Ána and Boss, 2 matches Luis, and 3
            // with Boss as manager matches all three.
            Assert.Equal("Ána,Boss", Names(_employees.GetByFilters(null, null, 1, null, (int?)null, null)));
            Assert.Equal("Luis", Names(_employees.GetByFilters(null, null, 2, null, (int?)null, null)));
            Assert.Equal("Ána,Boss,Luis", Names(_employees.GetByFilters(null, null, 3, _world.Boss.IdEmployee, (int?)null, null)));
            // An array of unit Ids matches members of any listed unit. The int[] overload is
            // chosen over the int? one by the argument type.
            Assert.Equal("Ána,Luis", Names(_employees.GetByFilters(null, null, null, null, new[] { _world.Sales.Id, _world.Works.Id }, null)));
            Assert.Equal("Ána", Names(_employees.GetByFilters(null, null, null, null, (int?)null, _world.Office.Id)));
            // Filters combine with AND, and Ána does not match status 2, so nothing is returned.
            Assert.Empty(_employees.GetByFilters("ana", null, 2, null, (int?)null, null));
        }

        [Fact]
        public void Erp_codes_and_mails_in_use_are_found_ignoring_case()
        {
            // The checks for ERP codes and enterprise mails in use ignore case.
            Assert.True(_employees.ErpCodeExists(_world.Ana.ERPCode));
            Assert.False(_employees.ErpCodeExists("ZZ9999"));
            Assert.True(_employees.EnterpriseMailExists("ANA@Example.test"));
            Assert.False(_employees.EnterpriseMailExists("nobody@example.test"));
        }

        [Fact]
        public void Managers_projects_and_notifications()
        {
            // Zoe reports to Ana, which makes Ana a manager.
            _world.NewEmployee("Zoe", "Ruiz", "zoe@example.test", _world.Ana);

            // Managers come back in name order, Ána before Boss.
            Assert.Equal(new[] { "Ána", "Boss" }, _employees.GetAllManagers().Select(e => e.Name));
            Assert.Equal(new[] { _world.Ana }, _employees.GetByIdProject(_world.Project.Id));
            Assert.Empty(_employees.GetByIdProject(_world.Project.Id + 1));

            _world.Boss.DontNotify = true;
            // Setting DontNotify on Boss drops him from the notification list, but he stays in the
            // list of active employees.
            Assert.Equal(new[] { "Ána", "Zoe" }, _employees.GetNoficationsAllowed().Select(e => e.Name).OrderBy(n => n));
            Assert.Equal(new[] { "Ána", "Boss", "Zoe" }, _employees.GetByActiveStatus().Select(e => e.Name).OrderBy(n => n));
        }

        [Fact]
        public void GetByOUnitCalendarAndActiveStatus_keeps_unit_members_with_those_calendars_not_fired_before_the_year()
        {
            // A second calendar for the same year is created. Ana is assigned the fixture calendar
            // for the whole year, and Luis and Boss the new one.
            var other = _world.NewCalendar("Works", World.Year);
            _world.Assign(_world.Ana, _world.Calendar, new DateTime(World.Year, 1, 1), new DateTime(World.Year, 12, 31));
            _world.Assign(_world.Luis, other, new DateTime(World.Year, 1, 1), new DateTime(World.Year, 12, 31));
            _world.Assign(_world.Boss, other, new DateTime(World.Year, 1, 1), new DateTime(World.Year, 12, 31));
            var calendars = new[] { _world.Calendar.Id, other.Id }.ToList();

            // An empty unit array applies no unit filter. Boss is still left out even though he
            // holds a listed calendar.
            Assert.Equal(new[] { "Ána", "Luis" }, _employees.GetByOUnitCalendarAndActiveStatus(new int[0], calendars, World.Year).Select(e => e.Name));
            Assert.Equal(new[] { "Luis" }, _employees.GetByOUnitCalendarAndActiveStatus(new[] { _world.Works.Id }, calendars, World.Year).Select(e => e.Name));
            // For the following year Luis drops out while Ana stays.
            Assert.Equal(new[] { "Ána" }, _employees.GetByOUnitCalendarAndActiveStatus(new int[0], calendars, World.Year + 1).Select(e => e.Name));
            // A calendar Id that no one is assigned to yields an empty list.
            Assert.Empty(_employees.GetByOUnitCalendarAndActiveStatus(new int[0], new[] { other.Id + 1 }.ToList(), World.Year));
        }
    }
}
