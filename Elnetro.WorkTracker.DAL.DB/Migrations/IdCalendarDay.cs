/*
 * Gives dbo.sc_ServiceCalendarDay its own identity key, IdCalendarDay, and turns IdCalendar, the
 * former key, into an indexed, cascading foreign key to dbo.sc_ServiceCalendar; Down restores
 * IdCalendar as a numeric(18,0) key.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class IdCalendarDay : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.sc_ServiceCalendarDay", "IdCalendarDay", c => c.Int(nullable: false, identity: true));
            // IdCalendar goes from numeric(18,0), as Down shows, to int, so any value above
            // 2147483647 makes this alter fail.
            AlterColumn("dbo.sc_ServiceCalendarDay", "IdCalendar", c => c.Int(nullable: false));
            AddPrimaryKey("dbo.sc_ServiceCalendarDay", "IdCalendarDay");
            CreateIndex("dbo.sc_ServiceCalendarDay", "IdCalendar");
            AddForeignKey("dbo.sc_ServiceCalendarDay", "IdCalendar", "dbo.sc_ServiceCalendar", "IdCalendar", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.sc_ServiceCalendarDay", "IdCalendar", "dbo.sc_ServiceCalendar");
            DropIndex("dbo.sc_ServiceCalendarDay", new[] { "IdCalendar" });
            // The key is dropped before IdCalendarDay goes and is re-added on IdCalendar only
            // after that column is numeric again.
            DropPrimaryKey("dbo.sc_ServiceCalendarDay");
            AlterColumn("dbo.sc_ServiceCalendarDay", "IdCalendar", c => c.Decimal(nullable: false, precision: 18, scale: 0, storeType: "numeric"));
            DropColumn("dbo.sc_ServiceCalendarDay", "IdCalendarDay");
            AddPrimaryKey("dbo.sc_ServiceCalendarDay", "IdCalendar");
        }
    }
}
