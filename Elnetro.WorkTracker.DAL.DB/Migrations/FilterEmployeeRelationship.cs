/*
 * Ties each row of dbo.erp_Filtros to an employee through an indexed, cascading foreign key from
 * IdEmpleado to dbo.erp_FichasEmpleados.IdUser; Down undoes every step in reverse.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class FilterEmployeeRelationship : DbMigration
    {
        public override void Up()
        {
            // Up declares Id without identity and IdEmpleado with it, and Down declares the
            // reverse.
            AlterColumn("dbo.erp_Filtros", "Id", c => c.Int(nullable: false));
            AlterColumn("dbo.erp_Filtros", "IdEmpleado", c => c.Guid(nullable: false, identity: true));
            CreateIndex("dbo.erp_Filtros", "IdEmpleado");
            // Deleting an employee deletes that employee's filters, and the key can't be added
            // while any IdEmpleado matches no IdUser.
            AddForeignKey("dbo.erp_Filtros", "IdEmpleado", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.erp_Filtros", "IdEmpleado", "dbo.erp_FichasEmpleados");
            DropIndex("dbo.erp_Filtros", new[] { "IdEmpleado" });
            AlterColumn("dbo.erp_Filtros", "IdEmpleado", c => c.Guid(nullable: false));
            AlterColumn("dbo.erp_Filtros", "Id", c => c.Int(nullable: false, identity: true));
        }
    }
}
