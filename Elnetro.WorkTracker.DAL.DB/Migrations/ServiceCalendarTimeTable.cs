/*
 * Gives dbo.sc_ServiceCalendarDayTimeTable a new identity key, IdCalendarTimeTable, and makes
 * IdCalendar an indexed, cascading foreign key to dbo.sc_ServiceCalendar, so a calendar can own
 * several time-table rows; Down undoes this and restores IdCalendar as a numeric(18,0) key.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class ServiceCalendarTimeTable : DbMigration
    {
        public override void Up()
        {
            // The identity column is added first so that it can become the new key once the old
            // one is dropped.
            AddColumn("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendarTimeTable", c => c.Int(nullable: false, identity: true));
            // The key on IdCalendar, which Down restores, goes before the column changes.
            DropPrimaryKey("dbo.sc_ServiceCalendarDayTimeTable");
            // As in the day table, any numeric(18,0) value above 2147483647 makes this conversion
            // to int fail.
            AlterColumn("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendar", c => c.Int(nullable: false));
            AddPrimaryKey("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendarTimeTable");
            CreateIndex("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendar");
            AddForeignKey("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendar", "dbo.sc_ServiceCalendar", "IdCalendar", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendar", "dbo.sc_ServiceCalendar");
            DropIndex("dbo.sc_ServiceCalendarDayTimeTable", new[] { "IdCalendar" });
            DropPrimaryKey("dbo.sc_ServiceCalendarDayTimeTable");
            AlterColumn("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendar", c => c.Decimal(nullable: false, precision: 18, scale: 0, storeType: "numeric"));
            DropColumn("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendarTimeTable");
            AddPrimaryKey("dbo.sc_ServiceCalendarDayTimeTable", "IdCalendar");
        }
    }
}
