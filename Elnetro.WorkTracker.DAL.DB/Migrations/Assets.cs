/*
 * Creates the asset and asset category tables and adds indexes and foreign keys that tie holiday
 * and employee rows to employee IdUser values. The other half of this partial class supplies the
 * migration Id that Entity Framework uses to order and record this step.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Assets : DbMigration
    {
        public override void Up()
        {
            // These rows are deleted before the new foreign keys on hld_Holidays are created, so
            // they are never checked against them. Down does not bring them back.
            Sql(@" 
                     delete hld_Holidays
                     where Id in (59, 61, 95)");

            // IdCategory is nullable, so an asset may have no category. The foreign key and index
            // cover only that column.
            CreateTable(
                "dbo.ERP_Assets",
                c => new
                    {
                        IdAsset = c.Int(nullable: false, identity: true),
                        Code = c.String(nullable: false, maxLength: 100),
                        Category = c.String(maxLength: 50),
                        PurchaseDate = c.DateTime(),
                        Price = c.Decimal(precision: 18, scale: 2),
                        IdCategory = c.Int(),
                        RegisterDate = c.DateTime(),
                        User = c.String(),
                    })
                .PrimaryKey(t => t.IdAsset)
                .ForeignKey("dbo.ERP_AssetCategories", t => t.IdCategory)
                .Index(t => t.IdCategory);
            
            CreateTable(
                "dbo.ERP_AssetCategories",
                c => new
                    {
                        IdCategory = c.Int(nullable: false, identity: true),
                        Category = c.String(nullable: false, maxLength: 50),
                    })
                .PrimaryKey(t => t.IdCategory);
            
            // The indexes go on the same columns that the foreign keys below constrain.
            CreateIndex("dbo.erp_FichasEmpleados", "Responsable");
            CreateIndex("dbo.hld_Holidays", "IdEmpleado");
            CreateIndex("dbo.hld_Holidays", "IdResponsable");
            AddForeignKey("dbo.hld_Holidays", "IdResponsable", "dbo.erp_FichasEmpleados", "IdUser");
            // This key points erp_FichasEmpleados back at itself, so Responsable must hold an
            // existing IdUser or be null.
            AddForeignKey("dbo.erp_FichasEmpleados", "Responsable", "dbo.erp_FichasEmpleados", "IdUser");
            AddForeignKey("dbo.hld_Holidays", "IdEmpleado", "dbo.erp_FichasEmpleados", "IdUser");
        }
        
        public override void Down()
        {
            // Foreign keys are dropped before their indexes and tables, since a referenced table
            // cannot be dropped while a constraint still points at it.
            DropForeignKey("dbo.ERP_Assets", "IdCategory", "dbo.ERP_AssetCategories");
            DropForeignKey("dbo.hld_Holidays", "IdEmpleado", "dbo.erp_FichasEmpleados");
            DropForeignKey("dbo.erp_FichasEmpleados", "Responsable", "dbo.erp_FichasEmpleados");
            DropForeignKey("dbo.hld_Holidays", "IdResponsable", "dbo.erp_FichasEmpleados");
            DropIndex("dbo.ERP_Assets", new[] { "IdCategory" });
            DropIndex("dbo.hld_Holidays", new[] { "IdResponsable" });
            DropIndex("dbo.hld_Holidays", new[] { "IdEmpleado" });
            DropIndex("dbo.erp_FichasEmpleados", new[] { "Responsable" });
            DropTable("dbo.ERP_AssetCategories");
            DropTable("dbo.ERP_Assets");
        }
    }
}
