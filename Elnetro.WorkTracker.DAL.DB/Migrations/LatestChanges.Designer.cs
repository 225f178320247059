namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class LatestChanges : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(LatestChanges));
        
        string IMigrationMetadata.Id
        {
            get { return "201609080928594_LatestChanges"; }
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
