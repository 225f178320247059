/*
 * Checks how ErpCodeBll builds the next code for each kind of entity: the two-digit year followed
 * by a four-digit running number one above that year's highest code. It also checks how stored
 * counts are read back per entity code and year.
 */
using System;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class ErpCodeTests
    {
        private readonly World _world = new World();
        private readonly ErpCodeBll _codes;

        public ErpCodeTests()
        {
            _codes = new ErpCodeBll(_world.UnitOfWork);
        }

        [Fact]
        public void The_next_codes_follow_the_highest_code_of_the_year()
        {
            var thisYear = new DateTime(World.Year, 6, 1);

            // Each kind of entity is numbered from its own existing codes. Employees are at 0003,
            // the customer and the project at 0001, and units have no code yet.
            Assert.Equal(World.YearDigits + "0004", _codes.GetNextERPCode(thisYear));
            Assert.Equal(World.YearDigits + "0002", _codes.GetNextERPCodeForCustomer(thisYear));
            Assert.Equal(World.YearDigits + "0002", _codes.GetNextCodeForProject());
            Assert.Equal(World.YearDigits + "0001", _codes.GetNextERPCodeForOrginaztionalUnit());
            // The prefix is the last two digits of the date's year, so 1999 gives 99 and then
            // 0001.
            Assert.Equal("990001", _codes.GetNextERPCode(new DateTime(1999, 1, 1)));

            // Inserting 0005 directly shows that the next project code follows the highest code
            // rather than a row count. The gap stays, and 0006 comes next.
            _world.UnitOfWork.RepositoryFor<Project>().Insert(new Project { Name = "Skipped", ERPCode = World.YearDigits + "0005", IdCustomer = _world.Customer.Id });
            _world.UnitOfWork.Save();
            Assert.Equal(World.YearDigits + "0006", _codes.GetNextCodeForProject());
        }

        [Fact]
        public void Unit_codes_skip_other_lengths_and_restart_after_a_non_numeric_tail()
        {
            // A code with five digits after the year is ignored, so 0041 is the highest that
            // counts and 0042 comes next.
            _world.Add(new OrganizationalUnit { Name = "Old", ErpCode = World.YearDigits + "0041" },
                new OrganizationalUnit { Name = "Odd", ErpCode = World.YearDigits + "99999" });
            Assert.Equal(World.YearDigits + "0042", _codes.GetNextERPCodeForOrginaztionalUnit());

            // A non-numeric tail of the usual length restarts unit numbering at 0001.
            _world.Add(new OrganizationalUnit { Name = "Text", ErpCode = World.YearDigits + "ABCD" });
            Assert.Equal(World.YearDigits + "0001", _codes.GetNextERPCodeForOrginaztionalUnit());
        }

        [Fact]
        public void Counts_are_kept_per_entity_code_and_year()
        {
            _world.Add(new ErpCode { EntityCode = "EMP", Year = 2024, Count = 5 },
                new ErpCode { EntityCode = "CUS", Year = 2024, Count = 9 },
                new ErpCode { EntityCode = "EMP", Year = 2023, Count = 40 });
            var inYear = new DateTime(2024, 3, 1);

            // Lookups must match both the entity code and the year. A year with no row gives 0
            // from GetCountByYear, and GetERPCodeBy gives null for a missing pair.
            Assert.Equal(5, _codes.GetCountByYear("EMP", inYear));
            Assert.Equal(9, _codes.GetCountByYear("CUS", inYear));
            Assert.Equal(0, _codes.GetCountByYear("EMP", new DateTime(2025, 1, 1)));
            Assert.Equal(40, _codes.GetERPCodeBy("EMP", new DateTime(2023, 1, 1)).Count);
            Assert.Null(_codes.GetERPCodeBy("PRJ", inYear));
        }
    }
}
