/*
 * Renames the erp_Proyectos table, its columns and its customer index to English names, and
 * removes the foreign key and index that tie erp_FichasEmpleados.IdUser to aspnet_Users while
 * leaving the IdUser column and its values in place. Down undoes each step in reverse order.
 */
using System.Data.Entity.Migrations;

namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    public partial class Project_And_EmployeeNoUser : DbMigration
    {
        public override void Up()
        {
            // The table is renamed first, so every later step in Up must refer to it as
            // dbo.Projects.
            RenameTable("dbo.erp_Proyectos", "Projects");
            // The key is dropped before its index on IdUser.
            DropForeignKey("dbo.erp_FichasEmpleados", "IdUser", "dbo.aspnet_Users");
            DropIndex("dbo.erp_FichasEmpleados", new[] { "IdUser" });
            RenameColumn(table: "dbo.Projects", name: "IdProyecto", newName: "IdProject");
            RenameColumn(table: "dbo.Projects", name: "Nombre", newName: "Name");
            RenameColumn(table: "dbo.Projects", name: "FilaActiva", newName: "RecordIsActive");
            RenameColumn(table: "dbo.Projects", name: "FechaAlta", newName: "RecordCreation");
            RenameColumn(table: "dbo.Projects", name: "FechaBaja", newName: "RecordEnd");
            RenameColumn(table: "dbo.Projects", name: "FechaInicio", newName: "StartDate");
            RenameColumn(table: "dbo.Projects", name: "FechaFin", newName: "EndDate");
            RenameColumn(table: "dbo.Projects", name: "FechaCierre", newName: "CloseDate");
            RenameColumn(table: "dbo.Projects", name: "Presupuesto", newName: "Budget");
            RenameColumn(table: "dbo.Projects", name: "HorasEstimadas", newName: "EstimatedHours");
            RenameColumn(table: "dbo.Projects", name: "IdCliente", newName: "IdCustomer");
            // Only the index name changes; the index now covers the renamed IdCustomer column.
            RenameIndex(table: "dbo.Projects", name: "IX_IdCliente", newName: "IX_IdCustomer");

        }
        
        public override void Down()
        {
            // Columns and index get their old names back while the table is still called Projects,
            // so the table rename must run last.
            RenameIndex(table: "dbo.Projects", name: "IX_IdCustomer", newName: "IX_IdCliente");
            RenameColumn(table: "dbo.Projects", name: "IdCustomer", newName: "IdCliente");
            RenameColumn(table: "dbo.Projects", name: "EstimatedHours", newName: "HorasEstimadas");
            RenameColumn(table: "dbo.Projects", name: "Budget", newName: "Presupuesto");
            RenameColumn(table: "dbo.Projects", name: "CloseDate", newName: "FechaCierre");
            RenameColumn(table: "dbo.Projects", name: "EndDate", newName: "FechaFin");
            RenameColumn(table: "dbo.Projects", name: "StartDate", newName: "FechaInicio");
            RenameColumn(table: "dbo.Projects", name: "RecordEnd", newName: "FechaBaja");
            RenameColumn(table: "dbo.Projects", name: "RecordCreation", newName: "FechaAlta");
            RenameColumn(table: "dbo.Projects", name: "RecordIsActive", newName: "FilaActiva");
            RenameColumn(table: "dbo.Projects", name: "Name", newName: "Nombre");
            RenameColumn(table: "dbo.Projects", name: "IdProject", newName: "IdProyecto");
            // The index is created before the key, the reverse of the order Up dropped them in.
            CreateIndex("dbo.erp_FichasEmpleados", "IdUser");
            // The restored key cascades, so deleting an aspnet_Users row also deletes the matching
            // erp_FichasEmpleados rows.
            AddForeignKey("dbo.erp_FichasEmpleados", "IdUser", "dbo.aspnet_Users", "UserId", cascadeDelete: true);
            RenameTable("dbo.Projects", "erp_Proyectos");

        }
    }
}
