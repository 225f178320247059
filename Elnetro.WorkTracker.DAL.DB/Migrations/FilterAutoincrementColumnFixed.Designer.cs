namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class FilterAutoincrementColumnFixed : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(FilterAutoincrementColumnFixed));
        
        string IMigrationMetadata.Id
        {
            get { return "201610060923318_FilterAutoincrementColumnFixed"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
