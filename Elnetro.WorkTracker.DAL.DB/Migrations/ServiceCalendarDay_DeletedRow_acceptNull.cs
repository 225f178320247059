/*
 * Entity Framework migration that makes the FilaBorrada date column of dbo.sc_ServiceCalendarDay
 * nullable on Up and required again on Down.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ServiceCalendarDay_DeletedRow_acceptNull : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.sc_ServiceCalendarDay", "FilaBorrada", c => c.DateTime(storeType: "date"));
        }
        
        public override void Down()
        {
            // If any row already holds null in FilaBorrada, the database rejects this change back
            // to NOT NULL.
            AlterColumn("dbo.sc_ServiceCalendarDay", "FilaBorrada", c => c.DateTime(nullable: false, storeType: "date"));
        }
    }
}
