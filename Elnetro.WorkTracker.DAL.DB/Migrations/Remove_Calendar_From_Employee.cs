/*
 * Replaces the CalendarEmployeesOld join table with a nullable Calendar_Id column on Employees
 * that references Calendar.Id, and Down reverses this; no existing links are copied either way.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Remove_Calendar_From_Employee : DbMigration
    {
        public override void Up()
        {
            // Foreign keys and indexes go first so that the join table can then be dropped.
            DropForeignKey("dbo.CalendarEmployeesOld", "IdEmpleado", "dbo.Employees");
            DropForeignKey("dbo.CalendarEmployeesOld", "IdCalendar", "dbo.Calendar");
            DropIndex("dbo.CalendarEmployeesOld", new[] { "IdEmpleado" });
            DropIndex("dbo.CalendarEmployeesOld", new[] { "IdCalendar" });
            // Nullable, so existing employees get no value; each employee then has at most one
            // calendar.
            AddColumn("dbo.Employees", "Calendar_Id", c => c.Int());
            CreateIndex("dbo.Employees", "Calendar_Id");
            AddForeignKey("dbo.Employees", "Calendar_Id", "dbo.Calendar", "Id");
            DropTable("dbo.CalendarEmployeesOld");
        }
        
        public override void Down()
        {
            // The composite key lets one employee link to several calendars again; the table comes
            // back empty.
            CreateTable(
                "dbo.CalendarEmployeesOld",
                c => new
                    {
                        IdEmpleado = c.Guid(nullable: false),
                        IdCalendar = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.IdEmpleado, t.IdCalendar });
            
            DropForeignKey("dbo.Employees", "Calendar_Id", "dbo.Calendar");
            DropIndex("dbo.Employees", new[] { "Calendar_Id" });
            DropColumn("dbo.Employees", "Calendar_Id");
            CreateIndex("dbo.CalendarEmployeesOld", "IdCalendar");
            CreateIndex("dbo.CalendarEmployeesOld", "IdEmpleado");
            // Cascade delete removes link rows when their calendar or employee is deleted.
            AddForeignKey("dbo.CalendarEmployeesOld", "IdCalendar", "dbo.Calendar", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarEmployeesOld", "IdEmpleado", "dbo.Employees", "IdUser", cascadeDelete: true);
        }
    }
}
