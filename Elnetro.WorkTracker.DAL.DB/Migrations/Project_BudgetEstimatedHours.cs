/*
 * Entity Framework migration that switches the Budget and EstimatedHours columns of dbo.Projects
 * to double, with Down switching them back to decimal.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Project_BudgetEstimatedHours : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.Projects", "Budget", c => c.Double());
            AlterColumn("dbo.Projects", "EstimatedHours", c => c.Double());
        }
        
        public override void Down()
        {
            // Scale 0 holds no fractional digits, so 7.5 hours cannot survive a rollback
            // unchanged.
            AlterColumn("dbo.Projects", "EstimatedHours", c => c.Decimal(precision: 18, scale: 0));
            AlterColumn("dbo.Projects", "Budget", c => c.Decimal(precision: 18, scale: 0));
        }
    }
}
