namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class HolidayChange : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.hld_Holidays", "FechaFin", c => c.DateTime(nullable: false, storeType: "dateTime"));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.hld_Holidays", "FechaFin", c => c.DateTime(storeType: "date"));
        }
    }
}
