/*
 * Replaces the calendar-to-employee link table. Up moves the existing table aside as
 * CalendarEmployeesOld and creates a new one that references both calendars and employees. Down
 * removes the new table and restores the old one under its original name.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    public partial class CalendarEmployees : DbMigration
    {
        public override void Up()
        {
            // Drops the calendar key on the existing table before it is renamed. The new table's
            // key on the same columns is created below.
            DropForeignKey("dbo.CalendarEmployees", "IdCalendar", "dbo.Calendar");
            // Renaming keeps the old rows, and nothing here copies them into the new table.
            RenameTable("dbo.CalendarEmployees", "CalendarEmployeesOld");
            CreateTable(
                "dbo.CalendarEmployees",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IdCalendar = c.Int(nullable: false),
                        IdEmployee = c.Int(nullable: false),
                        DateInsert = c.DateTime(nullable: false),
                        DateUpdate = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Employees", t => t.IdEmployee)
                .ForeignKey("dbo.Calendar", t => t.IdCalendar)
                .Index(t => t.IdCalendar)
                .Index(t => t.IdEmployee);
            
        }
        
        /// <summary>
        /// Reverses Up: keys and indexes go before the table, then the old table is renamed back.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.CalendarEmployees", "IdCalendar", "dbo.Calendar");
            DropForeignKey("dbo.CalendarEmployees", "IdEmployee", "dbo.Employees");
            DropIndex("dbo.CalendarEmployees", new[] { "IdEmployee" });
            DropIndex("dbo.CalendarEmployees", new[] { "IdCalendar" });
            DropTable("dbo.CalendarEmployees");
            RenameTable("dbo.CalendarEmployeesOld", "CalendarEmployees");
            // The restored calendar key cascades deletes, unlike the keys Up created.
            AddForeignKey("dbo.CalendarEmployees", "IdCalendar", "dbo.Calendar", "Id", cascadeDelete: true);

        }
    }
}
