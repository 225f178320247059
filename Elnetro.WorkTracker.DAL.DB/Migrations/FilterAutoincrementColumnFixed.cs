/*
 * Makes erp_Filtros.Id an identity integer and takes the identity flag off the IdEmpleado Guid
 * column, with Down reversing both changes.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class FilterAutoincrementColumnFixed : DbMigration
    {
        public override void Up()
        {
            // The IdEmpleado index has to go before that column is altered and is recreated at the
            // end, and Down repeats this around the reversed changes.
            DropIndex("dbo.erp_Filtros", new[] { "IdEmpleado" });
            AlterColumn("dbo.erp_Filtros", "Id", c => c.Int(nullable: false, identity: true));
            AlterColumn("dbo.erp_Filtros", "IdEmpleado", c => c.Guid(nullable: false));
            CreateIndex("dbo.erp_Filtros", "IdEmpleado");
        }
        
        public override void Down()
        {
            DropIndex("dbo.erp_Filtros", new[] { "IdEmpleado" });
            AlterColumn("dbo.erp_Filtros", "IdEmpleado", c => c.Guid(nullable: false, identity: true));
            AlterColumn("dbo.erp_Filtros", "Id", c => c.Int(nullable: false));
            CreateIndex("dbo.erp_Filtros", "IdEmpleado");
        }
    }
}
