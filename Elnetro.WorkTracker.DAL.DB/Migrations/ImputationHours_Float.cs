/*
 * Migration that makes the Horas column of erp_ImputacionHoras a non-nullable double; Down is
 * empty, so reverting keeps that type.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class ImputationHours_Float : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.erp_ImputacionHoras", "Horas", c => c.Double(nullable: false));
        }

        public override void Down()
        {
        }
    }
}
