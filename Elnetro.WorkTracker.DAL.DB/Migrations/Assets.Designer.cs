namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Assets : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Assets));
        
        string IMigrationMetadata.Id
        {
            get { return "201608191108268_Assets"; }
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
