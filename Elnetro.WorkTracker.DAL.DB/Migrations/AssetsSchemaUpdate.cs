/*
 * Adds a table that records which employee holds which asset and over what dates, and links time
 * entries to employees through a new nullable column. Down removes these objects in reverse order.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AssetsSchemaUpdate : DbMigration
    {
        public override void Up()
        {
            // The composite key allows only one row for each asset and user pair. Cascade delete
            // removes a pair's rows when its asset or employee is deleted.
            CreateTable(
                "dbo.ERP_AssetAssignments",
                c => new
                    {
                        IdAsset = c.Int(nullable: false),
                        IdUser = c.Guid(nullable: false),
                        BeginDate = c.DateTime(),
                        EndDate = c.DateTime(),
                        Comments = c.String(maxLength: 250),
                    })
                .PrimaryKey(t => new { t.IdAsset, t.IdUser })
                .ForeignKey("dbo.ERP_Assets", t => t.IdAsset, cascadeDelete: true)
                .ForeignKey("dbo.erp_FichasEmpleados", t => t.IdUser, cascadeDelete: true)
                .Index(t => t.IdAsset)
                .Index(t => t.IdUser);
            
            // The column is nullable, so existing rows get null and the new foreign key accepts
            // them.
            AddColumn("dbo.erp_ImputacionHoras", "Employee_Id", c => c.Guid());
            CreateIndex("dbo.erp_ImputacionHoras", "Employee_Id");
            AddForeignKey("dbo.erp_ImputacionHoras", "Employee_Id", "dbo.erp_FichasEmpleados", "IdUser");
        }
        
        public override void Down()
        {
            // Constraints are dropped first, so their indexes, the column and the table can be
            // removed after them.
            DropForeignKey("dbo.erp_ImputacionHoras", "Employee_Id", "dbo.erp_FichasEmpleados");
            DropForeignKey("dbo.ERP_AssetAssignments", "IdUser", "dbo.erp_FichasEmpleados");
            DropForeignKey("dbo.ERP_AssetAssignments", "IdAsset", "dbo.ERP_Assets");
            DropIndex("dbo.erp_ImputacionHoras", new[] { "Employee_Id" });
            DropIndex("dbo.ERP_AssetAssignments", new[] { "IdUser" });
            DropIndex("dbo.ERP_AssetAssignments", new[] { "IdAsset" });
            DropColumn("dbo.erp_ImputacionHoras", "Employee_Id");
            DropTable("dbo.ERP_AssetAssignments");
        }
    }
}
