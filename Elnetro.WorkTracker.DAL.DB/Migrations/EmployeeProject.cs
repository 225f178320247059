/*
 * Makes dbo.erp_ProyectosEmpleados enforce its links by indexing IdProyecto and IdEmpleado and
 * adding foreign keys to dbo.erp_Proyectos and dbo.erp_FichasEmpleados.IdUser; Down removes them
 * in reverse order.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class EmployeeProject : DbMigration
    {
        public override void Up()
        {
            CreateIndex("dbo.erp_ProyectosEmpleados", "IdProyecto");
            CreateIndex("dbo.erp_ProyectosEmpleados", "IdEmpleado");
            // With cascadeDelete, deleting a project or an employee also deletes its link rows,
            // and the key can't be added while a link points at a missing row.
            AddForeignKey("dbo.erp_ProyectosEmpleados", "IdProyecto", "dbo.erp_Proyectos", "IdProyecto", cascadeDelete: true);
            AddForeignKey("dbo.erp_ProyectosEmpleados", "IdEmpleado", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.erp_ProyectosEmpleados", "IdEmpleado", "dbo.erp_FichasEmpleados");
            DropForeignKey("dbo.erp_ProyectosEmpleados", "IdProyecto", "dbo.erp_Proyectos");
            DropIndex("dbo.erp_ProyectosEmpleados", new[] { "IdEmpleado" });
            DropIndex("dbo.erp_ProyectosEmpleados", new[] { "IdProyecto" });
        }
    }
}
