/*
 * Lets the date-only FilaBorrada column of sc_ServiceCalendarDayTimeTable hold NULL.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ServiceCalendarTimeTableDeletedRowAllowNulls : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.sc_ServiceCalendarDayTimeTable", "FilaBorrada", c => c.DateTime(storeType: "date"));
        }
        
        public override void Down()
        {
            // Making the column NOT NULL again fails if any row still holds NULL there when Down
            // runs.
            AlterColumn("dbo.sc_ServiceCalendarDayTimeTable", "FilaBorrada", c => c.DateTime(nullable: false, storeType: "date"));
        }
    }
}
