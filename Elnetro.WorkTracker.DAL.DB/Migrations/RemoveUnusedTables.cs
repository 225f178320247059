namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RemoveUnusedTables : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Sql("IF OBJECT_ID('dbo.Contacts', 'U') IS NOT NULL DROP TABLE dbo.Contacts;");
            Sql("IF OBJECT_ID('dbo.ExternalLocations', 'U') IS NOT NULL DROP TABLE dbo.ExternalLocations;");
            Sql("IF OBJECT_ID('dbo.obsolete_com_Organizaciones', 'U') IS NOT NULL DROP TABLE dbo.obsolete_com_Organizaciones;");
            Sql("IF OBJECT_ID('dbo.obsolete_erp_AccessLogs', 'U') IS NOT NULL DROP TABLE dbo.obsolete_erp_AccessLogs;");
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201809071049332_RemoveUnusedTables"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveUnusedTables));
    }
}
