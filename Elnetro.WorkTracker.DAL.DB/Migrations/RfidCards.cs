/*
 * Creates the RfidCards table, which links each card to one Employees row by a Guid key, and drops
 * the table on rollback.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RfidCards : DbMigration
    {
        public override void Up()
        {
            // SiaCode and CardNo are strings capped at 4000 characters, CalidDateFrom is required
            // while CalidDateTo may be null, and deleting an employee also deletes that employee's
            // cards.
            CreateTable(
                "dbo.RfidCards",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        SiaCode = c.String(maxLength: 4000),
                        CardNo = c.String(maxLength: 4000),
                        CalidDateFrom = c.DateTime(nullable: false),
                        CalidDateTo = c.DateTime(),
                        IdEmployee = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Employees", t => t.IdEmployee, cascadeDelete: true)
                .Index(t => t.IdEmployee);
            
        }
        
        public override void Down()
        {
            // Down drops the constraint and the index before the table, the reverse of Up.
            DropForeignKey("dbo.RfidCards", "IdEmployee", "dbo.Employees");
            DropIndex("dbo.RfidCards", new[] { "IdEmployee" });
            DropTable("dbo.RfidCards");
        }
    }
}
