namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class OrganizationalUnitsParent : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            RenameTable(name: "dbo.CalendarEmployees", newName: "CalendarEmployee");
            AddColumn("dbo.erp_OrganizationalUnit", "IdParent", c => c.Int());
            AlterColumn("dbo.CalendarEmployee", "StartDate", c => c.DateTime(nullable: false, storeType: "date"));
            AlterColumn("dbo.CalendarEmployee", "EndDate", c => c.DateTime(nullable: false, storeType: "date"));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.CalendarEmployee", "EndDate", c => c.DateTime(nullable: false));
            AlterColumn("dbo.CalendarEmployee", "StartDate", c => c.DateTime(nullable: false));
            DropColumn("dbo.erp_OrganizationalUnit", "IdParent");
            RenameTable(name: "dbo.CalendarEmployee", newName: "CalendarEmployees");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201803010857477_OrganizationalUnitsParent"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(OrganizationalUnitsParent));
    }
}
