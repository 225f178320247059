/*
 * Replaces a work-week layer of the calendar schema with timetables that own their days directly,
 * and can rebuild that layer again. Up points each CalendarTimeTableDay at a timetable instead of
 * a work week, gives timetables a calendar and an exception link, then drops the work-week,
 * workday, workday-type and link tables. Down recreates those four tables, fills weeks and
 * workdays from the timetables using matching ids, and only then removes the timetable columns. In
 * both directions raw SQL copies data after the new column exists and before the old column or
 * table is dropped.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
using System;
using System.Data.Entity.Migrations;
    
    public partial class Calendar_RollBack : DbMigration
    {
        /// <summary>
        /// Keys and indexes on the tables and columns about to go are removed first, since SQL
        /// Server will not drop a column or table that a constraint or index still uses.
        /// </summary>
        public override void Up()
        {
            DropForeignKey("dbo.CalendarWorkday", "ExceptionOverId", "dbo.CalendarWorkday");
            // This key was made before the table lost its plural name, so it keeps that name.
            Sql(@"ALTER TABLE dbo.CalendarWorkday DROP CONSTRAINT ""FK_dbo.CalendarWorkdays_dbo.CalendarTimeTables_TimeTableId""");
            DropForeignKey("dbo.CalendarWorkdayTypeCalendarWorkdays", "IdWorkday", "dbo.CalendarWorkdayType");
            DropForeignKey("dbo.CalendarWorkdayTypeCalendarWorkdays", "IdWorkdayType", "dbo.CalendarWorkday");
            DropForeignKey("dbo.CalendarWorkday", "WorkWeekId", "dbo.CalendarWorkWeek");
            DropForeignKey("dbo.CalendarTimeTableDay", "WorkWeekId", "dbo.CalendarWorkWeek");
            // This unique index covers WorkWeekId, and its name is reused further down for the
            // TimeTableId pair, so it has to go first.
            DropIndex("dbo.CalendarTimeTableDay", "CalendarTimeTableDay");
            DropIndex("dbo.CalendarWorkday", new[] { "TimeTableId" });
            DropIndex("dbo.CalendarWorkday", new[] { "ExceptionOverId" });
            DropIndex("dbo.CalendarWorkday", new[] { "WorkWeekId" });
            DropIndex("dbo.CalendarWorkdayTypeCalendarWorkdays", new[] { "IdWorkday" });
            DropIndex("dbo.CalendarWorkdayTypeCalendarWorkdays", new[] { "IdWorkdayType" });
            // The column is added without its foreign key, so the copy below can fill it before
            // any key checks the values.
            AddColumn("dbo.CalendarTimeTableDay", "TimeTableId", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            // Each day takes the timetable of a workday in its work week.
            Sql(@"UPDATE d SET TimeTableId = w.TimeTableId FROM [dbo].[CalendarTimeTableDay] d JOIN [dbo].[CalendarWorkday] w ON w.WorkWeekId = d.WorkWeekId");
            AddColumn("dbo.CalendarTimeTables", "CalendarId", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            AddColumn("dbo.CalendarTimeTables", "ExceptionOverId", c => c.Decimal(precision: 18, scale: 0));
            CreateIndex("dbo.CalendarTimeTables", "CalendarId");
            CreateIndex("dbo.CalendarTimeTables", "ExceptionOverId");
            // Each timetable may now have one row per weekday, for example one Monday row;
            // creating the index fails if the copy gave one timetable two rows for the same
            // weekday.
            CreateIndex("dbo.CalendarTimeTableDay", new[] { "TimeTableId", "DayOfWeek" }, unique: true, name: "CalendarTimeTableDay");
            AddForeignKey("dbo.CalendarTimeTables", "ExceptionOverId", "dbo.CalendarTimeTables", "Id");
            // With this cascade, deleting a timetable deletes its days.
            AddForeignKey("dbo.CalendarTimeTableDay", "TimeTableId", "dbo.CalendarTimeTables", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar", "Id", cascadeDelete: true);
            // WorkWeekId is dropped only after the copy, because the join above needs it to find
            // each day's timetable.
            DropColumn("dbo.CalendarTimeTableDay", "WorkWeekId");
            // These tables can go now because every key into them was removed at the top of the
            // method.
            DropTable("dbo.CalendarWorkWeek");
            DropTable("dbo.CalendarWorkday");
            DropTable("dbo.CalendarWorkdayType");
            DropTable("dbo.CalendarWorkdayTypeCalendarWorkdays");
        }
        
        /// <summary>
        /// Undoes Up. It builds the old tables, copies the links back from the timetables, then
        /// drops the new columns and restores the old indexes and keys.
        /// </summary>
        public override void Down()
        {
            // Tables are created without foreign keys so the inserts below run before any key
            // exists; the keys are added at the end.
            CreateTable(
                "dbo.CalendarWorkdayTypeCalendarWorkdays",
                c => new
                    {
                        IdWorkday = c.Decimal(nullable: false, precision: 18, scale: 0),
                        IdWorkdayType = c.Decimal(nullable: false, precision: 18, scale: 0),
                    })
                .PrimaryKey(t => new { t.IdWorkday, t.IdWorkdayType });
            
            CreateTable(
                "dbo.CalendarWorkdayType",
                c => new
                    {
                        Id = c.Decimal(nullable: false, identity: true, precision: 18, scale: 0),
                        Title = c.String(maxLength: 256),
                        WorkHours = c.Double(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.CalendarWorkday",
                c => new
                    {
                        Id = c.Decimal(nullable: false, identity: true, precision: 18, scale: 0),
                        TimeTableId = c.Decimal(nullable: false, precision: 18, scale: 0),
                        ExceptionOverId = c.Decimal(precision: 18, scale: 0),
                        WorkWeekId = c.Decimal(nullable: false, precision: 18, scale: 0),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.CalendarWorkWeek",
                c => new
                    {
                        Id = c.Decimal(nullable: false, identity: true, precision: 18, scale: 0),
                        Title = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // IDENTITY_INSERT lets each week take its timetable's id, so the UPDATE can copy
            // TimeTableId straight into WorkWeekId. For example, timetable 5 yields week 5 and a
            // workday with TimeTableId 5 and WorkWeekId 5, and every day with TimeTableId 5 gets
            // WorkWeekId 5.
            AddColumn("dbo.CalendarTimeTableDay", "WorkWeekId", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            // Each timetable gets a work week with its own id and a workday that joins the two,
            // and its days move to that week before TimeTableId is dropped.
            Sql(@"
                SET IDENTITY_INSERT [dbo].[CalendarWorkWeek] ON
                INSERT INTO [dbo].[CalendarWorkWeek] (Id) SELECT Id FROM [dbo].[CalendarTimeTables]
                SET IDENTITY_INSERT [dbo].[CalendarWorkWeek] OFF

                INSERT INTO [dbo].[CalendarWorkday] (TimeTableId, WorkWeekId) SELECT Id, Id FROM [dbo].[CalendarTimeTables]
                UPDATE [dbo].[CalendarTimeTableDay] SET WorkWeekId = TimeTableId
            ");
            DropForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar");
            DropForeignKey("dbo.CalendarTimeTableDay", "TimeTableId", "dbo.CalendarTimeTables");
            DropForeignKey("dbo.CalendarTimeTables", "ExceptionOverId", "dbo.CalendarTimeTables");
            // The index must go before TimeTableId is dropped, and this frees its name for the
            // WorkWeekId version created below.
            DropIndex("dbo.CalendarTimeTableDay", "CalendarTimeTableDay");
            DropIndex("dbo.CalendarTimeTables", new[] { "ExceptionOverId" });
            DropIndex("dbo.CalendarTimeTables", new[] { "CalendarId" });
            // Neither CalendarId nor ExceptionOverId is copied into the rebuilt tables, so their
            // values are not kept.
            DropColumn("dbo.CalendarTimeTables", "ExceptionOverId");
            DropColumn("dbo.CalendarTimeTables", "CalendarId");
            DropColumn("dbo.CalendarTimeTableDay", "TimeTableId");
            CreateIndex("dbo.CalendarWorkdayTypeCalendarWorkdays", "IdWorkdayType");
            CreateIndex("dbo.CalendarWorkdayTypeCalendarWorkdays", "IdWorkday");
            CreateIndex("dbo.CalendarWorkday", "WorkWeekId");
            CreateIndex("dbo.CalendarWorkday", "ExceptionOverId");
            CreateIndex("dbo.CalendarWorkday", "TimeTableId");
            // Because week ids equal the old timetable ids, each week holds the same weekday rows
            // the timetable held, so this unique index matches the one dropped above.
            CreateIndex("dbo.CalendarTimeTableDay", new[] { "WorkWeekId", "DayOfWeek" }, unique: true, name: "CalendarTimeTableDay");
            // The keys are added after the copy, so they are checked against rows whose WorkWeekId
            // and TimeTableId values equal existing ids by construction.
            AddForeignKey("dbo.CalendarTimeTableDay", "WorkWeekId", "dbo.CalendarWorkWeek", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarWorkday", "WorkWeekId", "dbo.CalendarWorkWeek", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarWorkdayTypeCalendarWorkdays", "IdWorkdayType", "dbo.CalendarWorkday", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarWorkdayTypeCalendarWorkdays", "IdWorkday", "dbo.CalendarWorkdayType", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarWorkday", "TimeTableId", "dbo.CalendarTimeTables", "Id", cascadeDelete: true);
            // This self-reference has no cascade, and every workday copied from a timetable starts
            // with a null ExceptionOverId, since the insert sets only TimeTableId and WorkWeekId.
            AddForeignKey("dbo.CalendarWorkday", "ExceptionOverId", "dbo.CalendarWorkday", "Id");
        }
    }
}
