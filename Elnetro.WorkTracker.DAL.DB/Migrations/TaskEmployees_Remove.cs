/*
 * Drops the erp_TareasProyectosEmpleados link table between Tasks and ProjectManagers; Down
 * rebuilds it with a composite key, two indexes and two foreign keys, but none of its rows.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TaskEmployees_Remove : DbMigration
    {
        public override void Up()
        {
            DropForeignKey("dbo.erp_TareasProyectosEmpleados", "IdTarea", "dbo.Tasks");
            DropForeignKey("dbo.erp_TareasProyectosEmpleados", "IdProyectoEmpleado", "dbo.ProjectManagers");
            DropIndex("dbo.erp_TareasProyectosEmpleados", new[] { "IdTarea" });
            DropIndex("dbo.erp_TareasProyectosEmpleados", new[] { "IdProyectoEmpleado" });
            DropTable("dbo.erp_TareasProyectosEmpleados");
        }
        
        public override void Down()
        {
            // The composite key lets each task and project-employee pair appear only once;
            // IdProyectoEmpleado is a decimal with scale 0, so it holds whole numbers of up to 18
            // digits.
            CreateTable(
                "dbo.erp_TareasProyectosEmpleados",
                c => new
                    {
                        IdTarea = c.Int(nullable: false),
                        IdProyectoEmpleado = c.Decimal(nullable: false, precision: 18, scale: 0),
                    })
                .PrimaryKey(t => new { t.IdTarea, t.IdProyectoEmpleado });
            
            CreateIndex("dbo.erp_TareasProyectosEmpleados", "IdProyectoEmpleado");
            CreateIndex("dbo.erp_TareasProyectosEmpleados", "IdTarea");
            // The foreign keys are added after the indexes and without cascade delete, so a task
            // or project manager that links still reference cannot be deleted.
            AddForeignKey("dbo.erp_TareasProyectosEmpleados", "IdProyectoEmpleado", "dbo.ProjectManagers", "IdProyectoEmpleado");
            AddForeignKey("dbo.erp_TareasProyectosEmpleados", "IdTarea", "dbo.Tasks", "IdTarea");
        }
    }
}
