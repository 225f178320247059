/*
 * Entity Framework migration that swaps the foreign key from dbo.CalendarWorkdayType.Id to
 * dbo.CalendarWorkday for a join table linking the two tables, letting rows relate many-to-many.
 * Down reverses the change.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CalendarWorkday_WorkdayTypes_Test : DbMigration
    {
        public override void Up()
        {
            // Removes the direct link between the two tables; the join table created below takes
            // its place.
            DropForeignKey("dbo.CalendarWorkdayType", "Id", "dbo.CalendarWorkday");
            DropIndex("dbo.CalendarWorkdayType", new[] { "Id" });
            // The composite primary key stores each pair of ids at most once, and cascade delete
            // removes pair rows when either referenced row is deleted.
            CreateTable(
                "dbo.CalendarWorkdayTypeCalendarWorkdays",
                c => new
                    {
                        IdWorkday = c.Decimal(nullable: false, precision: 18, scale: 0),
                        IdWorkdayType = c.Decimal(nullable: false, precision: 18, scale: 0),
                    })
                .PrimaryKey(t => new { t.IdWorkday, t.IdWorkdayType })
                .ForeignKey("dbo.CalendarWorkdayType", t => t.IdWorkday, cascadeDelete: true)
                .ForeignKey("dbo.CalendarWorkday", t => t.IdWorkdayType, cascadeDelete: true)
                .Index(t => t.IdWorkday)
                .Index(t => t.IdWorkdayType);
        }
        
        public override void Down()
        {
            // Undoes Up in reverse order. Any pairs stored in the join table are lost when it is
            // dropped.
            DropForeignKey("dbo.CalendarWorkdayTypeCalendarWorkdays", "IdWorkdayType", "dbo.CalendarWorkday");
            DropForeignKey("dbo.CalendarWorkdayTypeCalendarWorkdays", "IdWorkday", "dbo.CalendarWorkdayType");
            DropIndex("dbo.CalendarWorkdayTypeCalendarWorkdays", new[] { "IdWorkdayType" });
            DropIndex("dbo.CalendarWorkdayTypeCalendarWorkdays", new[] { "IdWorkday" });
            DropTable("dbo.CalendarWorkdayTypeCalendarWorkdays");
            // Recreates the index before the foreign key, the reverse of the order Up dropped them
            // in.
            CreateIndex("dbo.CalendarWorkdayType", "Id");
            AddForeignKey("dbo.CalendarWorkdayType", "Id", "dbo.CalendarWorkday", "Id");
        }
    }
}
