/*
 * Detaches timetables from calendars and from workday types, and makes days belong only to work
 * weeks by dropping their timetable column. Up removes foreign keys and indexes before the columns
 * they cover, since a column still used by a constraint or index cannot be dropped. Down re-adds
 * the columns, then the indexes, then the foreign keys, restoring the schema but not the values.
 */
using System;
using System.Data.Entity.Migrations;

namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    public partial class Calendar_Workday_Forked : DbMigration
    {
        public override void Up()
        {
            DropForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar");
            DropForeignKey("dbo.CalendarTimeTableDay", "TimeTableId", "dbo.CalendarTimeTables");
            DropForeignKey("dbo.CalendarWorkdayTypes", "CalendarTimeTable_Id", "dbo.CalendarTimeTables");
            DropIndex("dbo.CalendarTimeTables", new[] { "CalendarId" });
            // The unique index named CalendarTimeTableDay covers TimeTableId, so it is dropped
            // here and rebuilt on WorkWeekId under the same name.
            DropIndex("dbo.CalendarTimeTableDay", "CalendarTimeTableDay");
            DropIndex("dbo.CalendarTimeTableDay", new[] { "WorkWeekId" });
            DropIndex("dbo.CalendarWorkdayTypes", new[] { "CalendarTimeTable_Id" });
            // Allows one row per day of week in each week. The earlier migration gave each week
            // its timetable's id, so days that were unique per timetable stay unique per week.
            CreateIndex("dbo.CalendarTimeTableDay", new[] { "WorkWeekId", "DayOfWeek" }, unique: true, name: "CalendarTimeTableDay");
            DropColumn("dbo.CalendarTimeTables", "CalendarId");
            DropColumn("dbo.CalendarTimeTables", "WorkdayTypeId");
            DropColumn("dbo.CalendarTimeTableDay", "TimeTableId");
            DropColumn("dbo.CalendarWorkdayTypes", "CalendarTimeTable_Id");
        }
        
        public override void Down()
        {
            AddColumn("dbo.CalendarWorkdayTypes", "CalendarTimeTable_Id", c => c.Decimal(precision: 18, scale: 0));
            AddColumn("dbo.CalendarTimeTableDay", "TimeTableId", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            AddColumn("dbo.CalendarTimeTables", "WorkdayTypeId", c => c.Int(nullable: false));
            AddColumn("dbo.CalendarTimeTables", "CalendarId", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            DropIndex("dbo.CalendarTimeTableDay", "CalendarTimeTableDay");
            CreateIndex("dbo.CalendarWorkdayTypes", "CalendarTimeTable_Id");
            CreateIndex("dbo.CalendarTimeTableDay", "WorkWeekId");
            CreateIndex("dbo.CalendarTimeTableDay", new[] { "TimeTableId", "DayOfWeek" }, unique: true, name: "CalendarTimeTableDay");
            CreateIndex("dbo.CalendarTimeTables", "CalendarId");
            AddForeignKey("dbo.CalendarWorkdayTypes", "CalendarTimeTable_Id", "dbo.CalendarTimeTables", "Id");
            AddForeignKey("dbo.CalendarTimeTableDay", "TimeTableId", "dbo.CalendarTimeTables", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar", "Id", cascadeDelete: true);
        }
    }
}
