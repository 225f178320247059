/*
 * Migration step with empty Up and Down, so applying or reverting it runs no schema operations.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AspMembership_Delete : DbMigration
    {
        public override void Up()
        {
            
        }
        
        public override void Down()
        {
            
        }
    }
}
