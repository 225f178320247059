namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Calendar_Refactor_Workdays : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Calendar_Refactor_Workdays));
        
        string IMigrationMetadata.Id
        {
            get { return "201705161025049_Calendar_Refactor_Workdays"; }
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
