/*
 * Changes IdProyecto from decimal(18,0) to int in erp_Proyectos, where it stays an identity
 * column, and in erp_ProyectosEmpleados and erp_ProyectosGrupos; Down turns all three back into
 * decimal.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Tasks : DbMigration
    {
        public override void Up()
        {
            // Int only holds values up to 2,147,483,647, so any stored IdProyecto above that makes
            // this conversion fail.
            AlterColumn("dbo.erp_ProyectosEmpleados", "IdProyecto", c => c.Int(nullable: false));
            AlterColumn("dbo.erp_Proyectos", "IdProyecto", c => c.Int(nullable: false, identity: true));
            AlterColumn("dbo.erp_ProyectosGrupos", "IdProyecto", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Down handles the tables in the reverse order of Up and widens each column back to
            // decimal(18,0).
            AlterColumn("dbo.erp_ProyectosGrupos", "IdProyecto", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            AlterColumn("dbo.erp_Proyectos", "IdProyecto", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            AlterColumn("dbo.erp_ProyectosEmpleados", "IdProyecto", c => c.Decimal(nullable: false, precision: 18, scale: 0));
        }
    }
}
