namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Calendarsv1_Import : DbMigration
    {
        public override void Up()
        {
            /*
                Script para la importación del calendario v1 al v2
            */

            SqlResource("Elnetro.WorkTracker.DAL.DB.Scripts.Calendars_v1_Import.sql");
        }
        
        /// <summary>
        /// Empty, so rolling back leaves imported data in place.
        /// </summary>
        public override void Down()
        {
        }
    }
}
