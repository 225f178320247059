/*
 * Creates the dbo.OffWorks table, where each row ties one employee to a start and end date, a
 * status, an optional comment and a required Guid. Down undoes this by removing the foreign key,
 * then the index, then the table.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class OffWork : DbMigration
    {
        public override void Up()
        {
            // Deleting an employee cascades to that employee's OffWorks rows, and the index on
            // IdEmployee speeds up lookups through that key.
            CreateTable(
                "dbo.OffWorks",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IdEmployee = c.Int(nullable: false),
                        Comment = c.String(maxLength: 4000),
                        TicketClosedId = c.Guid(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        Status = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Employees", t => t.IdEmployee, cascadeDelete: true)
                .Index(t => t.IdEmployee);
        }
        
        public override void Down()
        {
            // The foreign key is removed first, reversing the order in which Up created it.
            DropForeignKey("dbo.OffWorks", "IdEmployee", "dbo.Employees");
            DropIndex("dbo.OffWorks", new[] { "IdEmployee" });
            DropTable("dbo.OffWorks");
        }
    }
}
