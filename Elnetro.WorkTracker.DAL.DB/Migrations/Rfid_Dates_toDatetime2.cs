/*
 * Widens RfidCards.ChangeDate and DoorAccessLogs.Date to datetime2 with precision 7 on upgrade,
 * and returns both to plain datetime on downgrade.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class Rfid_Dates_toDatetime2 : DbMigration
    {
        public override void Up()
        {
            // SQL Server will not alter a column bound to a default constraint, so the query looks
            // up the default on ChangeDate by its generated name and drops it only if one exists.
            this.Sql(@"
                DECLARE @con nvarchar(128)
                 SELECT @con = name
                 FROM sys.default_constraints
                 WHERE parent_object_id = object_id('dbo.RfidCards')
                 AND col_name(parent_object_id, parent_column_id) = 'ChangeDate';
                    IF @con IS NOT NULL
                 EXECUTE('ALTER TABLE [dbo].[RfidCards] DROP CONSTRAINT ' + @con)");
            // Both columns stay non-nullable; only their store type and fractional-second
            // precision change.
            this.AlterColumn(
                "dbo.RfidCards",
                "ChangeDate",
                c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            this.AlterColumn(
                "dbo.DoorAccessLogs",
                "Date",
                c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
        }
        
        public override void Down()
        {
            this.AlterColumn(
                "dbo.DoorAccessLogs",
                "Date",
                c => c.DateTime(nullable: false));
            this.AlterColumn(
                "dbo.RfidCards",
                "ChangeDate",
                c => c.DateTime(nullable: false));
        }
    }
}
