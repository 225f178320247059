/*
 * Switches both OffWorks date columns to SQL Server's date type on upgrade, which drops the time
 * of day, and restores datetime on downgrade.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class OffWork_DatetimeToDate : DbMigration
    {
        public override void Up()
        {
            this.AlterColumn("dbo.OffWorks", "StartDate", c => c.DateTime(nullable: false, storeType: "date"));
            // EndDate still allows null here.
            this.AlterColumn("dbo.OffWorks", "EndDate", c => c.DateTime(storeType: "date"));
        }
        
        public override void Down()
        {
            this.AlterColumn("dbo.OffWorks", "EndDate", c => c.DateTime());
            this.AlterColumn("dbo.OffWorks", "StartDate", c => c.DateTime(nullable: false));
        }
    }
}
