namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ProjectChanges : DbMigration
    {
        public override void Up()
        {
            Sql(@"
                    DELETE erp_ProyectosEmpleados where IdProyecto = 41
                    DELETE erp_Proyectos where IdProyecto = 41
                ");

            CreateIndex("dbo.erp_Proyectos", "IdCliente");
            AddForeignKey("dbo.erp_Proyectos", "IdCliente", "dbo.erp_Customers", "ID", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.erp_Proyectos", "IdCliente", "dbo.erp_Customers");
            DropIndex("dbo.erp_Proyectos", new[] { "IdCliente" });            
        }
    }
}
