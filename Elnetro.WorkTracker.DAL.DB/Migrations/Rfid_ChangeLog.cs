/*
 * Adds a required ChangeDate column to RfidCards; Down drops it, and any stored values are lost.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Rfid_ChangeLog : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.RfidCards", "ChangeDate", c => c.DateTime(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.RfidCards", "ChangeDate");
        }
    }
}
