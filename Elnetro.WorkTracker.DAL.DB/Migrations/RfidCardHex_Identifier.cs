/*
 * Makes DoorAccessLogs.IdRfidCard optional and adds a RfidCardHex text column, removing the index
 * and foreign key around the column change and then recreating them.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RfidCardHex_Identifier : DbMigration
    {
        public override void Up()
        {
            // The constraint and index on IdRfidCard are removed first because the column cannot
            // be altered while they depend on it.
            DropForeignKey("dbo.DoorAccessLogs", "IdRfidCard", "dbo.RfidCards");
            DropIndex("dbo.DoorAccessLogs", new[] { "IdRfidCard" });
            AddColumn("dbo.DoorAccessLogs", "RfidCardHex", c => c.String(maxLength: 4000));
            AlterColumn("dbo.DoorAccessLogs", "IdRfidCard", c => c.Int());
            CreateIndex("dbo.DoorAccessLogs", "IdRfidCard");
            // The recreated key has no cascade delete, so deleting a card that log rows still
            // reference is refused.
            AddForeignKey("dbo.DoorAccessLogs", "IdRfidCard", "dbo.RfidCards", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.DoorAccessLogs", "IdRfidCard", "dbo.RfidCards");
            DropIndex("dbo.DoorAccessLogs", new[] { "IdRfidCard" });
            // Making the column required again fails if any log row holds a null IdRfidCard.
            AlterColumn("dbo.DoorAccessLogs", "IdRfidCard", c => c.Int(nullable: false));
            DropColumn("dbo.DoorAccessLogs", "RfidCardHex");
            CreateIndex("dbo.DoorAccessLogs", "IdRfidCard");
            AddForeignKey("dbo.DoorAccessLogs", "IdRfidCard", "dbo.RfidCards", "Id", cascadeDelete: true);
        }
    }
}
