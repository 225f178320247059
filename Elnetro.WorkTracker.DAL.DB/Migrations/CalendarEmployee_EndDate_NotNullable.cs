namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CalendarEmployee_EndDate_NotNullable : DbMigration
    {
        public override void Up()
        {
            // Making EndDate required fails if any existing row still has a null end date, so
            // those rows first end on the last day of the year they start in.
            Sql("UPDATE dbo.CalendarEmployees SET EndDate = DATEADD(day, -1, DATEADD(year, DATEDIFF(year, 0, StartDate) + 1, 0)) WHERE EndDate IS NULL");
            AlterColumn("dbo.CalendarEmployees", "EndDate", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.CalendarEmployees", "EndDate", c => c.DateTime());
        }
    }
}
