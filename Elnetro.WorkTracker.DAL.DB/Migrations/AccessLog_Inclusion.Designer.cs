namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AccessLog_Inclusion : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AccessLog_Inclusion));
        
        string IMigrationMetadata.Id
        {
            get { return "201706271028500_AccessLog_Inclusion"; }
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
