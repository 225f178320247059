/*
 * Removes the identity flag from the Responsable Guid column of erp_FichasEmpleados, and Down puts
 * the flag back.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class EmployeeIdManager : DbMigration
    {
        public override void Up()
        {
            // The index on Responsable is dropped before the column change and rebuilt after it,
            // because SQL Server will not alter an indexed column.
            DropIndex("dbo.erp_FichasEmpleados", new[] { "Responsable" });
            AlterColumn("dbo.erp_FichasEmpleados", "Responsable", c => c.Guid(nullable: false));
            CreateIndex("dbo.erp_FichasEmpleados", "Responsable");
        }
        
        public override void Down()
        {
            DropIndex("dbo.erp_FichasEmpleados", new[] { "Responsable" });
            AlterColumn("dbo.erp_FichasEmpleados", "Responsable", c => c.Guid(nullable: false, identity: true));
            CreateIndex("dbo.erp_FichasEmpleados", "Responsable");
        }
    }
}
