/*
 * Lets dbo.OffWorks.EndDate hold null on upgrade and makes it required again on downgrade.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class OffWork_EndDateNullable : DbMigration
    {
        public override void Up()
        {
            this.AlterColumn("dbo.OffWorks", "EndDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            // This fails if any row still has a null EndDate.
            this.AlterColumn("dbo.OffWorks", "EndDate", c => c.DateTime(nullable: false));
        }
    }
}
