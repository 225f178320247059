#pragma warning disable 1591

namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class CalendarWorkday_WorkdayTypes_Test : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(CalendarWorkday_WorkdayTypes_Test));
        
        string IMigrationMetadata.Id
        {
            get { return "201705261130062_CalendarWorkday_WorkdayTypes_Test"; }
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

#pragma warning restore 1591
