/*
 * Removes the prefix from the ERP code table and gives it a composite key of entity code and year.
 * Down drops the key by its default name before renaming the table back.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ERPCodes_modification : DbMigration
    {
        public override void Up()
        {
            this.RenameTable("dbo.erp_ERPCodes", "ERPCodes");
            AddPrimaryKey("dbo.ERPCodes", new[] { "EntityCode", "Year" });
        }
        
        public override void Down()
        {
            DropPrimaryKey("dbo.ERPCodes", "PK_dbo.ERPCodes");
            this.RenameTable("dbo.ERPCodes", "erp_ERPCodes");
        }
    }
}
