/*
 * Entity Framework migration that turns AccessLog.IdRole into a string column on upgrade and back
 * into a required integer on rollback.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AccessLog_IdRole : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.AccessLog", "IdRole", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.AccessLog", "IdRole", c => c.Int(nullable: false));
        }
    }
}
