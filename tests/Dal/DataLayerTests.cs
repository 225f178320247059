/*
 * Checks offline that the Entity Framework layer builds its model, SQL and migration list without
 * querying a database. Each test turns off the database initializer before the context is first
 * used, so no creation or migration check runs. The model test reads table mappings from the EDMX
 * that is written out. The query tests render SQL by calling ToString on composed queries rather
 * than running them.
 */
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;
using Elnetro.WorkTracker.Bll;
using System.IO;
using System.Linq;
using System.Xml;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.DAL.DB;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Dal
{
    /// <summary>
    /// Lets Entity Framework build SQL Server models and SQL without reaching a server: the
    /// provider version is fixed and connections are never opened.
    /// </summary>
    public class OfflineSqlServerConfiguration : DbConfiguration
    {
        public OfflineSqlServerConfiguration()
        {
            // A fixed manifest token means the provider version is never asked of a server, so no
            // connection has to be opened for it.
            SetManifestTokenResolver(new FixedManifestToken());
            // The ".invalid" domain is reserved and never resolves, so any attempt to connect
            // fails fast.
            SetDefaultConnectionFactory(new SqlConnectionFactory("Data Source=unreachable.invalid"));
        }

        private class FixedManifestToken : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection) => "2008";
        }
    }

    public class DataLayerTests
    {
        private static WorkTrackerContext OfflineContext()
        {
            var context = new WorkTrackerContext();
            // The initializer runs lazily on first use, so clearing it after construction still
            // takes effect; the setting is static and holds for every later WorkTrackerContext.
            Database.SetInitializer<WorkTrackerContext>(null);
            return context;
        }

        [Fact]
        public void WorkTrackerContext_maps_every_entity_to_its_table()
        {
            var edmx = new StringWriter();
            using (var context = OfflineContext())
            using (var writer = XmlWriter.Create(edmx))
            {
                // The XmlWriter is disposed at the end of this block, which flushes it, so the
                // buffer is read only after that.
                EdmxWriter.WriteEdmx(context, writer);
            }

            var text = edmx.ToString();
            foreach (var table in new[] { "Employees", "Customers", "ProjectGroupEmployees", "CalendarEmployee", "ClockingRecords", "DeviceLinks", "AssetAssignments", "ExternalLocations" })
            {
                // Every table name listed here must appear in the store mapping, or the test
                // fails.
                Assert.Contains($"Table=\"{table}\"", text);
            }
        }

        [Fact]
        public void Query_composes_the_filter_the_order_and_the_include_paths_into_one_sql_statement()
        {
            using (var unitOfWork = new GenericUnitOfWorkEF(OfflineContext()))
            {
                var sql = unitOfWork.RepositoryFor<Project>()
                    .Query(p => p.Name == "Web", q => q.OrderByDescending(p => p.StartDate), "Customer, Tasks")
                    .ToString();

                // The INNER JOIN shows that Customer is a required navigation, while the LEFT
                // OUTER JOIN shows that the Tasks collection may be empty.
                Assert.Contains("WHERE N'Web' = [Extent1].[Name]", sql);
                Assert.Contains("INNER JOIN [dbo].[Customers]", sql);
                Assert.Contains("LEFT OUTER JOIN [dbo].[Tasks]", sql);
                Assert.Contains("ORDER BY [Project1].[StartDate] DESC", sql);
            }
        }

        [Fact]
        public void The_migrations_that_have_their_code_are_found_in_one_chain()
        {
            var configurationType = typeof(WorkTrackerContext).Assembly.GetType("Elnetro.WorkTracker.DAL.DB.Migrations.Configuration");
            // Passing true lets a non-public constructor be used.
            var configuration = (DbMigrationsConfiguration)Activator.CreateInstance(configurationType, true);

            // Migration ids are read from the assembly, not from a database history table.
            var migrations = new DbMigrator(configuration).GetLocalMigrations().ToList();

            Assert.Equal(76, migrations.Count);
            Assert.Contains("201610031209549_AA", migrations);
            Assert.Contains("201709011106441_DomainAD-DomainADRole_Delete", migrations);
        }

        [Fact]
        public void The_factorys_unit_of_work_gives_one_repository_per_type_over_the_same_context()
        {
            using (var unitOfWork = UnitOfWorkFactory.Create())
            {
                Database.SetInitializer<WorkTrackerContext>(null);
                Assert.Same(unitOfWork.RepositoryFor<Customer>(), unitOfWork.RepositoryFor<Customer>());
                var customers = unitOfWork.RepositoryFor<Customer>().Query(c => c.Id == 1).ToString();
                var customerSet = unitOfWork.Set<Customer>();
                // The subquery composes only because both sets come from one context; Entity
                // Framework rejects queries that mix contexts.
                var joined = unitOfWork.Set<Project>().Where(p => customerSet.Any(c => c.Id == p.IdCustomer)).ToString();

                Assert.Contains("[Customers]", customers);
                Assert.Contains("[Customers]", joined);
                Assert.Contains("[Projects]", joined);
            }
        }
    }
}
