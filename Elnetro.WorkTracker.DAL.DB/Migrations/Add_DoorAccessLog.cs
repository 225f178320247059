/*
 * Creates the DoorAccessLogs table, where each row points at an RfidCards row, and removes it on
 * rollback; Up needs the RfidCards table to exist already.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Add_DoorAccessLog : DbMigration
    {
        public override void Up()
        {
            // Cascade delete means deleting an RfidCards row also deletes every log row that
            // points at it.
            CreateTable(
                "dbo.DoorAccessLogs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DateTime = c.DateTime(nullable: false),
                        IdRfidCard = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.RfidCards", t => t.IdRfidCard, cascadeDelete: true)
                .Index(t => t.IdRfidCard);
            
        }
        
        public override void Down()
        {
            // Down undoes Up in reverse order: first the constraint, then the index, then the
            // table.
            DropForeignKey("dbo.DoorAccessLogs", "IdRfidCard", "dbo.RfidCards");
            DropIndex("dbo.DoorAccessLogs", new[] { "IdRfidCard" });
            DropTable("dbo.DoorAccessLogs");
        }
    }
}
