namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class HolidayChange : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(HolidayChange));
        
        string IMigrationMetadata.Id
        {
            get { return "201609231234559_HolidayChange"; }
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
