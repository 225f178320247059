/*
 * Migration that makes the foreign keys from CalendarNonWorkingDays and CalendarTimeTables to
 * Calendar cascade on delete, so deleting a Calendar row also deletes its non-working days and
 * timetables; Down puts back the non-cascading keys.
 */
using System.Data.Entity.Migrations;

namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    public partial class Calendar_CascadeDeletes : DbMigration
    {
        public override void Up()
        {
            // A key's delete rule can't be changed in place, so each key is dropped and then added
            // again with the new rule.
            DropForeignKey("dbo.CalendarNonWorkingDays", "CalendarId", "dbo.Calendar");
            DropForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar");

            AddForeignKey("dbo.CalendarNonWorkingDays", "CalendarId", "dbo.Calendar", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar", "Id", cascadeDelete: true);
        }

        public override void Down()
        {
            DropForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar");
            DropForeignKey("dbo.CalendarNonWorkingDays", "CalendarId", "dbo.Calendar");

            AddForeignKey("dbo.CalendarTimeTables", "CalendarId", "dbo.Calendar", "Id", cascadeDelete: false);
            AddForeignKey("dbo.CalendarNonWorkingDays", "CalendarId", "dbo.Calendar", "Id", cascadeDelete: false);
        }
    }
}
