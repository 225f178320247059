/*
 * Moves the schema to an English-named calendar model: Up creates four linked tables for
 * calendars, their fixed non-working days, dated timetables and per-weekday working hours, then
 * renames the existing employee–calendar link table along with its column and index. Down reverses
 * this by undoing the renames first and then removing constraints, indexes and tables so that no
 * remaining object still refers to a dropped one. The class is partial, and its other part
 * supplies the migration Id and the target model snapshot that Entity Framework records after Up
 * runs.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ServiceCalendar_To_Calendar : DbMigration
    {
        public override void Up()
        {
            // Calendar is created first because every later table points at it through a foreign
            // key; a calendar may belong to no organizational unit, since IdOrganizationalUnit is
            // nullable.
            CreateTable(
                "dbo.Calendar",
                c => new
                    {
                        Id = c.Decimal(nullable: false, precision: 18, scale: 0),
                        name = c.String(maxLength: 256, storeType: "nvarchar"),
                        MinimumWorkHours = c.Int(nullable: false),
                        employee_code = c.String(maxLength: 4, fixedLength: true, unicode: false),
                        IdOrganizationalUnit = c.Decimal(precision: 18, scale: 0),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.erp_OrganizationalUnit", t => t.IdOrganizationalUnit)
                .Index(t => t.IdOrganizationalUnit);
            
            // The key is calendar, month and day with no year, so a calendar holds at most one
            // entry for a given date such as 25 December.
            CreateTable(
                "dbo.CalendarNonWorkingDays",
                c => new
                    {
                        CalendarId = c.Decimal(nullable: false, precision: 18, scale: 0),
                        Month = c.Byte(nullable: false),
                        Day = c.Byte(nullable: false),
                        name = c.String(maxLength: 256, storeType: "nvarchar"),
                        Number = c.Decimal(nullable: false, precision: 18, scale: 0),
                    })
                .PrimaryKey(t => new { t.CalendarId, t.Month, t.Day })
                .ForeignKey("dbo.Calendar", t => t.CalendarId)
                .Index(t => t.CalendarId);
            
            // ExceptionOverId is a nullable link to another row of this same table, which lets one
            // timetable refer to the timetable it overrides.
            CreateTable(
                "dbo.CalendarTimeTables",
                c => new
                    {
                        Id = c.Decimal(nullable: false, precision: 18, scale: 0),
                        HoursPerWeek = c.Decimal(nullable: false, precision: 18, scale: 0),
                        CalendarId = c.Decimal(nullable: false, precision: 18, scale: 0),
                        Month = c.Byte(nullable: false),
                        Day = c.Byte(nullable: false),
                        Year = c.Byte(nullable: false),
                        name = c.String(maxLength: 256, storeType: "nvarchar"),
                        ExceptionOverId = c.Decimal(precision: 18, scale: 0),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CalendarTimeTables", t => t.ExceptionOverId)
                .ForeignKey("dbo.Calendar", t => t.CalendarId)
                .Index(t => t.CalendarId)
                .Index(t => t.ExceptionOverId);
            
            // Each timetable has one row per DayOfWeek with up to two optional time spans. Cascade
            // delete is enabled only on this foreign key, so deleting a timetable removes its day
            // rows.
            CreateTable(
                "dbo.CalendarTimeTableDay",
                c => new
                    {
                        TimeTableId = c.Decimal(nullable: false, precision: 18, scale: 0),
                        DayOfWeek = c.Int(nullable: false),
                        StartHour1 = c.Time(precision: 7),
                        EndHour1 = c.Time(precision: 7),
                        StartHour2 = c.Time(precision: 7),
                        EndHour2 = c.Time(precision: 7),
                    })
                .PrimaryKey(t => new { t.TimeTableId, t.DayOfWeek })
                .ForeignKey("dbo.CalendarTimeTables", t => t.TimeTableId, cascadeDelete: true)
                .Index(t => t.TimeTableId);
            
            // The table is renamed first, so the column and index renames that follow must address
            // it by its new name.
            RenameTable(name: "dbo.erp_CalendarioEmpleados", newName: "CalendarEmployees");
            RenameColumn(table: "dbo.CalendarEmployees", name: "IdCalendario", newName: "IdCalendar");
            // After the rename, the index name again matches the IX_ plus column-name pattern.
            RenameIndex(table: "dbo.CalendarEmployees", name: "IX_IdCalendario", newName: "IX_IdCalendar");
        }
        
        /// <summary>
        /// Steps run in roughly the reverse order of Up, so that dependent objects are removed
        /// before the objects they refer to.
        /// </summary>
        public override void Down()
        {
            // The index and column are renamed back while the table still has its new name, and
            // only then is the table itself renamed.
            RenameIndex(table: "dbo.CalendarEmployees", name: "IX_IdCalendar", newName: "IX_IdCalendario");
            RenameColumn(table: "dbo.CalendarEmployees", name: "IdCalendar", newName: "IdCalendario");
            RenameTable(name: "dbo.CalendarEmployees", newName: "erp_CalendarioEmpleados");
            DropForeignKey("dbo.Calendar", "IdOrganizationalUnit", "dbo.erp_OrganizationalUnit");
            DropForeignKey("dbo.erp_FichasEmpleados", "IdEmpleado", "dbo.Calendar");
            DropForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar");
            DropForeignKey("dbo.CalendarTimeTableDay", "TimeTableId", "dbo.CalendarTimeTables");
            DropForeignKey("dbo.CalendarTimeTables", "ExceptionOverId", "dbo.CalendarTimeTables");
            DropForeignKey("dbo.CalendarNonWorkingDays", "CalendarId", "dbo.Calendar");
            // Indexes are dropped only after the foreign keys that use them are gone.
            DropIndex("dbo.CalendarTimeTableDay", new[] { "TimeTableId" });
            DropIndex("dbo.CalendarTimeTables", new[] { "ExceptionOverId" });
            DropIndex("dbo.CalendarTimeTables", new[] { "CalendarId" });
            DropIndex("dbo.CalendarNonWorkingDays", new[] { "CalendarId" });
            DropIndex("dbo.Calendar", new[] { "IdOrganizationalUnit" });
            // CalendarTimeTableDay is dropped before CalendarTimeTables, and Calendar is dropped
            // last, because the other tables reference it.
            DropTable("dbo.CalendarTimeTableDay");
            DropTable("dbo.CalendarTimeTables");
            DropTable("dbo.CalendarNonWorkingDays");
            DropTable("dbo.Calendar");
        }
    }
}
