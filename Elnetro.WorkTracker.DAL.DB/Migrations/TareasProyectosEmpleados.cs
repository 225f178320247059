/*
 * Deletes rows of erp_TareasProyectosEmpleados whose IdTarea or IdProyectoEmpleado has no matching
 * parent row, then indexes both columns and adds foreign keys on them.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class TareasProyectosEmpleados : DbMigration
    {
        public override void Up()
        {
            // Each DELETE left-joins the parent table, so a row without a match gets NULL for the
            // parent key, which ISNULL turns into 0 and the row is deleted; for example, a row
            // with IdTarea 7 goes when erp_Tareas has no task 7.
            string sql = @"
                    DELETE [erp_TareasProyectosEmpleados]
                    FROM [dbo].[erp_TareasProyectosEmpleados] tpe
                    LEFT JOIN erp_Tareas t
                    ON tpe.IdTarea = t.IdTarea
                    WHERE ISNULL(t.IdTarea, 0) = 0

                    DELETE [erp_TareasProyectosEmpleados]
                    FROM [dbo].[erp_TareasProyectosEmpleados] tpe
                    LEFT JOIN erp_ProyectosEmpleados pe
                    ON tpe.IdProyectoEmpleado = pe.IdProyectoEmpleado
                    WHERE ISNULL(pe.IdProyectoEmpleado, 0) = 0
            ";

            Sql(sql.Trim());

            CreateIndex("dbo.erp_TareasProyectosEmpleados", "IdTarea");
            CreateIndex("dbo.erp_TareasProyectosEmpleados", "IdProyectoEmpleado");
            // The cleanup has to run before this, because SQL Server refuses to add a foreign key
            // while any orphan row remains.
            AddForeignKey("dbo.erp_TareasProyectosEmpleados", "IdTarea", "dbo.erp_Tareas");
            AddForeignKey("dbo.erp_TareasProyectosEmpleados", "IdProyectoEmpleado", "dbo.erp_ProyectosEmpleados");
        }
        
        public override void Down()
        {
            // Down drops the foreign keys before their indexes, and the rows deleted in Up stay
            // deleted.
            DropForeignKey("dbo.erp_TareasProyectosEmpleados", "IdProyectoEmpleado", "dbo.erp_ProyectosEmpleados");
            DropForeignKey("dbo.erp_TareasProyectosEmpleados", "IdTarea", "dbo.erp_Tareas");
            DropIndex("dbo.erp_TareasProyectosEmpleados", new[] { "IdProyectoEmpleado" });
            DropIndex("dbo.erp_TareasProyectosEmpleados", new[] { "IdTarea" });
        }
    }
}
