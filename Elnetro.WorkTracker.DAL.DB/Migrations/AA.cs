/*
 * Entity Framework migration with empty Up and Down, so applying or reverting it changes no
 * schema.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AA : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
