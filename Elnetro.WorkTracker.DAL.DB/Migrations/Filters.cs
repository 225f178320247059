/*
 * Empties the erp_Filtros table, then renames it to Filters along with its columns and its
 * employee index; Down applies the same renames backwards.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Filters : DbMigration
    {
        public override void Up()
        {
            // Every row is deleted before the renames, so Down restores the old names but leaves
            // the table empty.
            Sql("DELETE FROM erp_Filtros");
            RenameTable("dbo.erp_Filtros", "Filters");
            RenameColumn("dbo.Filters", "IdEmpleado", "IdEmployee");
            RenameColumn("dbo.Filters", "Tipo", "Type");
            RenameColumn("dbo.Filters", "Nombre", "Name");
            RenameColumn("dbo.Filters", "Filtro", "Filter");
            // Only the index name changes; the index still covers the renamed IdEmployee column.
            RenameIndex(table: "dbo.Filters", name: "IX_IdEmpleado", newName: "IX_IdEmployee");
        }
        
        public override void Down()
        {
            RenameIndex(table: "dbo.Filters", name: "IX_IdEmployee", newName: "IX_IdEmpleado");
            RenameColumn("dbo.Filters", "Filter", "Filtro");
            RenameColumn("dbo.Filters", "Name", "Nombre");
            RenameColumn("dbo.Filters", "Type", "Tipo");
            RenameColumn("dbo.Filters", "IdEmployee", "IdEmpleado");
            RenameTable("dbo.Filters", "erp_Filtros");
        }
    }
}
