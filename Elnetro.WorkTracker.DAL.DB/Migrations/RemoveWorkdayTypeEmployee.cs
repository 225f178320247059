/*
 * Replaces the WorkdayTypeEmployees link table with a nullable WorkdayType_Id foreign key on
 * CalendarEmployees. Down rebuilds the link table with its indexes and cascading keys. No rows are
 * copied between the two shapes in either direction.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemoveWorkdayTypeEmployee : DbMigration
    {
        public override void Up()
        {
            // The link table's foreign keys and indexes are removed here, before the table itself
            // is dropped at the end of Up.
            DropForeignKey("dbo.WorkdayTypeEmployees", "IdEmployee", "dbo.Employees");
            DropForeignKey("dbo.WorkdayTypeEmployees", "IdWorkdayType", "dbo.WorkdayTypes");
            DropIndex("dbo.WorkdayTypeEmployees", new[] { "IdWorkdayType" });
            DropIndex("dbo.WorkdayTypeEmployees", new[] { "IdEmployee" });
            // The column is decimal(18,0) to match the IdWorkdayType column that referenced
            // WorkdayTypes.Id. Because it is nullable, existing calendar rows get NULL.
            AddColumn("dbo.CalendarEmployees", "WorkdayType_Id", c => c.Decimal(precision: 18, scale: 0));
            CreateIndex("dbo.CalendarEmployees", "WorkdayType_Id");
            AddForeignKey("dbo.CalendarEmployees", "WorkdayType_Id", "dbo.WorkdayTypes", "Id");
            DropTable("dbo.WorkdayTypeEmployees");
        }
        
        public override void Down()
        {
            // The table is recreated with only its primary key. Its indexes and foreign keys are
            // added after the CalendarEmployees column is removed.
            CreateTable(
                "dbo.WorkdayTypeEmployees",
                c => new
                    {
                        Id = c.Decimal(nullable: false, precision: 18, scale: 0, identity: true),
                        IdWorkdayType = c.Decimal(nullable: false, precision: 18, scale: 0),
                        IdEmployee = c.Decimal(nullable: false, precision: 18, scale: 0),
                        BeginDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Steps run in the reverse order of Up (key, then index, then column), so nothing
            // references the column when it is dropped.
            DropForeignKey("dbo.CalendarEmployees", "WorkdayType_Id", "dbo.WorkdayTypes");
            DropIndex("dbo.CalendarEmployees", new[] { "WorkdayType_Id" });
            DropColumn("dbo.CalendarEmployees", "WorkdayType_Id");
            CreateIndex("dbo.WorkdayTypeEmployees", "IdEmployee");
            CreateIndex("dbo.WorkdayTypeEmployees", "IdWorkdayType");
            AddForeignKey("dbo.WorkdayTypeEmployees", "IdWorkdayType", "dbo.WorkdayTypes", "Id", cascadeDelete: true);
            // Employees are referenced by IdUser, not Id, and both keys cascade on delete.
            AddForeignKey("dbo.WorkdayTypeEmployees", "IdEmployee", "dbo.Employees", "IdUser", cascadeDelete: true);
        }
    }
}
