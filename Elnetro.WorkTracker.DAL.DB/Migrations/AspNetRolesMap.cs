/*
 * An Entity Framework migration whose empty Up and Down change no schema.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AspNetRolesMap : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
