/*
 * Adds StartDate to the primary key of dbo.ERP_AssetAssignments, so one asset can go to one
 * employee more than once at different start dates.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AssetAssignmentEmployeeModel : DbMigration
    {
        public override void Up()
        {
            DropPrimaryKey("dbo.ERP_AssetAssignments");
            // Primary-key columns must be NOT NULL, so StartDate is made non-nullable first; this
            // fails while any row lacks a StartDate.
            AlterColumn("dbo.ERP_AssetAssignments", "StartDate", c => c.DateTime(nullable: false));
            AddPrimaryKey("dbo.ERP_AssetAssignments", new[] { "IdAsset", "IdEmployee", "StartDate" });
        }
        
        public override void Down()
        {
            DropPrimaryKey("dbo.ERP_AssetAssignments");
            AlterColumn("dbo.ERP_AssetAssignments", "StartDate", c => c.DateTime());
            AddPrimaryKey("dbo.ERP_AssetAssignments", new[] { "IdAsset", "IdEmployee" });
        }
    }
}
