namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CalendarEmployee_EndDate_NotNullable : DbMigration
    {
        public override void Up()
        {
            // Making EndDate required fails if any existing row still has a null end date, so
            // those rows must be filled first.
            AlterColumn("dbo.CalendarEmployees", "EndDate", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.CalendarEmployees", "EndDate", c => c.DateTime());
        }
    }
}
