/*
 * Splits a timetable's week layout into its own work-week table and adds tables for workdays and
 * workday types, then backfills existing rows so the new day-to-week link can be enforced. Up
 * creates the tables and adds the new columns. It then copies each timetable into a work week with
 * the same id and points every day at it, and only after that indexes and constrains the new
 * column. Down drops foreign keys first, then indexes, columns and tables, so nothing is removed
 * while a constraint still refers to it.
 */
using System;
using System.Data.Entity.Migrations;

namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    public partial class Calendar_Refactor_Workdays : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.CalendarWorkWeeks",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each workday row ties one workday type, one timetable and one work week together,
            // and deleting any of the three cascades to it. TimeTableId is decimal(18,0) to match
            // the key type of CalendarTimeTables.
            CreateTable(
                "dbo.CalendarWorkdays",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        WorkdayTypeId = c.Int(nullable: false),
                        TimeTableId = c.Decimal(nullable: false, precision: 18, scale: 0),
                        WorkWeekId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CalendarWorkdayTypes", t => t.WorkdayTypeId, cascadeDelete: true)
                .ForeignKey("dbo.CalendarWorkWeeks", t => t.WorkWeekId, cascadeDelete: true)
                .ForeignKey("dbo.CalendarTimeTables", t => t.TimeTableId, cascadeDelete: true)
                .Index(t => t.TimeTableId)
                .Index(t => t.WorkdayTypeId)
                .Index(t => t.WorkWeekId);
            
            // CalendarTimeTable_Id is nullable and its foreign key does not cascade, so a workday
            // type can exist without a timetable.
            CreateTable(
                "dbo.CalendarWorkdayTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                        DisplayPeriodRange = c.Single(nullable: false),
                        CalendarTimeTable_Id = c.Decimal(precision: 18, scale: 0),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CalendarTimeTables", t => t.CalendarTimeTable_Id)
                .Index(t => t.CalendarTimeTable_Id);
            
            AddColumn("dbo.CalendarTimeTables", "WorkdayTypeId", c => c.Int(nullable: false));
            // Each existing timetable gets a work week with its own id, and its days move to that
            // week, so no day points at a missing week when the foreign key below is added.
            AddColumn("dbo.CalendarTimeTableDay", "WorkWeekId", c => c.Int(nullable: false));
            // IDENTITY_INSERT lets the copy keep each timetable's id as the week id, which the
            // UPDATE relies on: timetable 7 becomes week 7, and its days get WorkWeekId 7. The new
            // weeks have a null Name.
            Sql(@"
                SET IDENTITY_INSERT [dbo].[CalendarWorkWeeks] ON
                INSERT INTO [dbo].[CalendarWorkWeeks] (Id) SELECT Id FROM [dbo].[CalendarTimeTables]
                SET IDENTITY_INSERT [dbo].[CalendarWorkWeeks] OFF

                UPDATE [dbo].[CalendarTimeTableDay] SET WorkWeekId = TimeTableId
            ");
            CreateIndex("dbo.CalendarTimeTableDay", "WorkWeekId");
            AddForeignKey("dbo.CalendarTimeTableDay", "WorkWeekId", "dbo.CalendarWorkWeeks", "Id", cascadeDelete: true);
        }
        
        /// <summary>
        /// Restores only the schema: the work weeks and the WorkWeekId values filled in by Up are
        /// discarded, and Up never changed the days' TimeTableId links.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.CalendarWorkdayTypes", "CalendarTimeTable_Id", "dbo.CalendarTimeTables");
            DropForeignKey("dbo.CalendarWorkdays", "TimeTableId", "dbo.CalendarTimeTables");
            DropForeignKey("dbo.CalendarTimeTableDay", "WorkWeekId", "dbo.CalendarWorkWeeks");
            DropForeignKey("dbo.CalendarWorkdays", "WorkWeekId", "dbo.CalendarWorkWeeks");
            DropForeignKey("dbo.CalendarWorkdays", "WorkdayTypeId", "dbo.CalendarWorkdayTypes");
            DropIndex("dbo.CalendarWorkdayTypes", new[] { "CalendarTimeTable_Id" });
            DropIndex("dbo.CalendarWorkdays", new[] { "WorkWeekId" });
            DropIndex("dbo.CalendarWorkdays", new[] { "WorkdayTypeId" });
            DropIndex("dbo.CalendarWorkdays", new[] { "TimeTableId" });
            DropIndex("dbo.CalendarTimeTableDay", new[] { "WorkWeekId" });
            DropColumn("dbo.CalendarTimeTableDay", "WorkWeekId");
            DropColumn("dbo.CalendarTimeTables", "WorkdayTypeId");
            DropTable("dbo.CalendarWorkdayTypes");
            DropTable("dbo.CalendarWorkdays");
            DropTable("dbo.CalendarWorkWeeks");
        }
    }
}
