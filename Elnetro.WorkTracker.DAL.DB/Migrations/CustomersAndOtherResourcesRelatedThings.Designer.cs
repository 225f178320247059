namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class CustomersAndOtherResourcesRelatedThings : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CustomersAndOtherResourcesRelatedThings));
        
        string IMigrationMetadata.Id
        {
            get { return "201609200853398_CustomersAndOtherResourcesRelatedThings"; }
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
