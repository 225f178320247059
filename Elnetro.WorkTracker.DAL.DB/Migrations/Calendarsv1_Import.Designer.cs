namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Calendarsv1_Import : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Calendarsv1_Import));
        
        string IMigrationMetadata.Id
        {
            get { return "201709290750056_Calendars-v1_Import"; }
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
