/*
 * Removes the prefix from the holidays table, makes Id an identity primary key and allows null in
 * IdRealizaAccion. Down reverses these steps in the opposite order.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Holidays : DbMigration
    {
        public override void Up()
        {
            this.RenameTable("dbo.hld_Holidays", "Holidays");
            AlterColumn("dbo.Holidays", "Id", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            AlterColumn("dbo.Holidays", "IdRealizaAccion", c => c.Guid());
            AddPrimaryKey("dbo.Holidays", "Id");
        }
        
        public override void Down()
        {
            DropPrimaryKey("dbo.Holidays");
            // Making the column non-null again fails if any row still holds a null
            // IdRealizaAccion.
            AlterColumn("dbo.Holidays", "IdRealizaAccion", c => c.Guid(nullable: false));
            AlterColumn("dbo.Holidays", "Id", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            this.RenameTable("dbo.Holidays", "hld_Holidays");
        }
    }
}
