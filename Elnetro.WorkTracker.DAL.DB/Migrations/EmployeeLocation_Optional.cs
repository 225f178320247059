/*
 * Entity Framework migration with an empty Up and Down, so applying or reverting it changes
 * nothing in the schema.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations {
    using System.Data.Entity.Migrations;

    public partial class EmployeeLocation_Optional : DbMigration
    {
        public override void Up()
        {
        }

        public override void Down()
        {
        }
    }
}
