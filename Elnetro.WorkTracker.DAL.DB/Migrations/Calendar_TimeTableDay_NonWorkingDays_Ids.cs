/*
 * Replaces the composite primary keys of the non-working-day and time-table-day tables with a
 * generated decimal Id on each. Named unique indexes keep the old key columns unique. Down
 * restores the composite keys and the plain single-column indexes.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Calendar_TimeTableDay_NonWorkingDays_Ids : DbMigration
    {
        public override void Up()
        {
            // The old single-column indexes are dropped here; later steps replace them with unique
            // indexes that start with the same column.
            this.DropIndex("dbo.CalendarNonWorkingDays", new[] { "CalendarId" });
            this.DropIndex("dbo.CalendarTimeTableDay", new[] { "TimeTableId" });
            this.DropPrimaryKey("dbo.CalendarNonWorkingDays");
            this.DropPrimaryKey("dbo.CalendarTimeTableDay");
            // SQL Server fills an identity column for rows already in the table, so a NOT NULL Id
            // can be added and made the key right away.
            this.AddColumn("dbo.CalendarNonWorkingDays", "Id", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            this.AddColumn("dbo.CalendarTimeTableDay", "Id", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            this.AddPrimaryKey("dbo.CalendarNonWorkingDays", "Id");
            this.AddPrimaryKey("dbo.CalendarTimeTableDay", "Id");
            // Inserting a second row for the same calendar, day and month fails, as it did under
            // the old composite key.
            this.CreateIndex("dbo.CalendarNonWorkingDays", new[] { "CalendarId", "Day", "Month" }, true, "CalendarNonWorkingDay");
            this.CreateIndex("dbo.CalendarTimeTableDay", new[] { "TimeTableId", "DayOfWeek" }, true, "CalendarTimeTableDay");
        }
        
        public override void Down()
        {
            this.DropIndex("dbo.CalendarTimeTableDay", "CalendarTimeTableDay");
            this.DropIndex("dbo.CalendarNonWorkingDays", "CalendarNonWorkingDay");
            this.DropPrimaryKey("dbo.CalendarTimeTableDay");
            this.DropPrimaryKey("dbo.CalendarNonWorkingDays");
            // Each Id column is dropped only after its primary key, because the key depends on it.
            DropColumn("dbo.CalendarTimeTableDay", "Id");
            DropColumn("dbo.CalendarNonWorkingDays", "Id");
            this.AddPrimaryKey("dbo.CalendarTimeTableDay", new[] { "TimeTableId", "DayOfWeek" });
            this.AddPrimaryKey("dbo.CalendarNonWorkingDays", new[] { "CalendarId", "Month", "Day" });
            this.CreateIndex("dbo.CalendarTimeTableDay", "TimeTableId");
            this.CreateIndex("dbo.CalendarNonWorkingDays", "CalendarId");
        }
    }
}
