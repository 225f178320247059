/*
 * Adds a required integer AttemptState column to dbo.DoorAccessLogs on upgrade and drops it again
 * on downgrade.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class DoorAccessLog_AttemptState : DbMigration
    {
        public override void Up()
        {
            this.AddColumn("dbo.DoorAccessLogs", "AttemptState", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Dropping the column discards every recorded AttemptState value.
            this.DropColumn("dbo.DoorAccessLogs", "AttemptState");
        }
    }
}
