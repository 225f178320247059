namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class CustomerChangeLength : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            AlterColumn("dbo.Customers", "Address", c => c.String(maxLength: 150));
            AlterColumn("dbo.Customers", "Email", c => c.String(maxLength: 100));
            AlterColumn("dbo.Customers", "Web", c => c.String(maxLength: 100));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Customers", "Web", c => c.String(maxLength: 50));
            AlterColumn("dbo.Customers", "Email", c => c.String(maxLength: 50));
            AlterColumn("dbo.Customers", "Address", c => c.String(maxLength: 50));
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201809041429062_CustomerChangeLength"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(CustomerChangeLength));
    }
}
