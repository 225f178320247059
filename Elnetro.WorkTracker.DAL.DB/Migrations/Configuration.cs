/*
 * Sets up Entity Framework migrations for WorkTrackerContext so that schema changes apply
 * automatically, even when they drop data, and seeds no rows.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<WorkTrackerContext>
    {
        public Configuration()
        {
            this.AutomaticMigrationsEnabled = true;
            // Without this, an automatic migration that would drop a column or table stops with an
            // error instead of running.
            this.AutomaticMigrationDataLossAllowed = true;
        }

        /// <summary>
        /// Entity Framework calls this after migrating to the latest version; the empty body adds
        /// no data.
        /// </summary>
        protected override void Seed(WorkTrackerContext context)
        {
        }
    }
}
