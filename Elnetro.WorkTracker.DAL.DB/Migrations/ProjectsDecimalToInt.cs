/*
 * Migration whose Up and Down are both empty, so applying or reverting it changes no schema.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ProjectsDecimalToInt : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
