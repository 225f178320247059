using System;
using System.Collections.Generic;
using System.Linq;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class AssetAndUnitTests
    {
        private readonly World _world = new World();

        [Fact]
        public void Assets_their_categories_and_assignments()
        {
            var laptops = new AssetCategory { Name = "Laptops" };
            var laptop = new Asset { Name = "X1", AssetCategory = laptops };
            var start = new DateTime(2025, 2, 3, 10, 0, 0);
            var assignment = new AssetAssignment { Asset = laptop, IdEmployee = _world.Ana.IdEmployee, StartDate = start };
            _world.Add(assignment);

            var categories = new AssetCategoryBll(_world.UnitOfWork);
            // Another category with the same name counts as existing; the stored category is not a
            // duplicate of itself.
            Assert.True(categories.ExistsName(new AssetCategory { Name = "Laptops" }));
            Assert.False(categories.ExistsName(laptops));
            // Adding the assignment also stores its asset and the asset's category through the
            // navigations.
            Assert.Same(laptop, categories.GetById(laptops.IdCategory, "Assets").Assets.Single());
            Assert.Same(laptops, new AssetBll(_world.UnitOfWork).GetById(laptop.IdAsset, "AssetCategory").AssetCategory);
            Assert.Null(new AssetBll(_world.UnitOfWork).GetById(laptop.IdAsset + 1, ""));

            var assignments = new AssetAssignmentBll(_world.UnitOfWork);
            Assert.Same(assignment, assignments.GetById(laptop.IdAsset, _world.Ana.IdEmployee, start));
            // The start is matched with its time of day, so the date alone finds nothing.
            Assert.Null(assignments.GetById(laptop.IdAsset, _world.Ana.IdEmployee, start.Date));
            Assert.Same(_world.Ana, assignments.GetByIdAsset(laptop.IdAsset, "Employee").Single().Employee);
        }

        [Fact]
        public void Units_by_name_ids_and_their_responsibles()
        {
            var units = new OrganizationaUnitBll(_world.UnitOfWork);
            _world.Add(new OrganizationalUnitEmployee { IdEmployee = _world.Boss.IdEmployee, IdOrganizationalUnit = _world.Sales.Id, IsResponsible = true });

            Assert.Equal(new[] { _world.Sales }, units.GetByFilter("ALE"));
            Assert.Equal(new[] { _world.Sales, _world.Works }, units.GetByFilter(null));
            // An id with no unit is left out rather than failing.
            Assert.Equal(new[] { _world.Works }, units.GetByIds(new[] { _world.Works.Id, 999 }, ""));
            // The responsible added above plus Ana, who is already a member of the unit.
            Assert.Equal(2, units.GetById(_world.Sales.Id, "OrganizationalUnitEmployees.Employee").OrganizationalUnitEmployees.Count);
            Assert.Equal(2, units.GetOrganizationalUnits().Count());

            var members = new OrganizationaUnitEmployeeBll(_world.UnitOfWork);
            Assert.Equal(_world.Sales.Id, members.GetByEmployeeId(_world.Ana.IdEmployee).Single().IdOrganizationalUnit);
            var responsibles = members.GetResponsiblesPerOu(new List<int> { _world.Sales.Id, _world.Works.Id });
            Assert.Equal(new[] { _world.Boss.IdEmployee }, responsibles[_world.Sales.Id]);
            // A unit without a responsible has no key, not an empty list.
            Assert.False(responsibles.ContainsKey(_world.Works.Id));
        }
    }
}
