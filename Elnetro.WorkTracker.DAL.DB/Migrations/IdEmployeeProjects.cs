/*
 * Adds a non-nullable Guid column, IdEmployee, to dbo.erp_Proyectos with no key or index; Down
 * drops it together with its data.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class IdEmployeeProjects : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.erp_Proyectos", "IdEmployee", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.erp_Proyectos", "IdEmployee");
        }
    }
}
