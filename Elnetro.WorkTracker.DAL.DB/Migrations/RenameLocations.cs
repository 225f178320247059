namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RenameLocations : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameLocations));
        
        string IMigrationMetadata.Id
        {
            get { return "201809101139168_RenameLocations"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            Sql("EXECUTE sp_rename 'dbo.Locations.IdUbicacion', 'LocationId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Locations.Nombre', 'Name', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Locations.Direccion', 'Address', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Locations.Telefono', 'Phone', 'COLUMN';");
        }
        
        public override void Down()
        {
            Sql("EXECUTE sp_rename 'dbo.Locations.Phone', 'Telefono', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Locations.Address', 'Direccion', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Locations.Name', 'Nombre', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Locations.LocationId', 'IdUbicacion', 'COLUMN';");
        }
    }
}
