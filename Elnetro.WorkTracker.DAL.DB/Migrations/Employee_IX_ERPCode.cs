/*
 * Migration that makes ERPCode required, unique and at most 10 characters on Employees, Projects
 * and erp_Customers. Up first rewrites one customer's code, then drops the email index, alters the
 * three columns to non-null, recreates that index and adds a unique ERPCode index per table. Down
 * reverses these steps and makes the columns nullable again.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Employee_IX_ERPCode : DbMigration
    {
        public override void Up()
        {
            // The NOT NULL changes and unique indexes below fail if any of these tables still
            // holds null or duplicate codes.
            Sql(@"
                    UPDATE [dbo].[erp_Customers]
                    SET [ERPCode] = '110000'
                    WHERE ID = 1
            ");

            DropIndex("dbo.Employees", "IX_CorporativeMail");
            AlterColumn("dbo.Employees", "ERPCode", c => c.String(nullable: false, maxLength: 10));
            AlterColumn("dbo.Projects", "ERPCode", c => c.String(nullable: false, maxLength: 10, unicode: false));
            AlterColumn("dbo.erp_Customers", "ERPCode", c => c.String(nullable: false, maxLength: 10, unicode: false));
            CreateIndex("dbo.Employees", "EnterpriseEmail", unique: true, name: "IX_CorporativeMail");
            CreateIndex("dbo.Employees", "ERPCode", unique: true);
            CreateIndex("dbo.Projects", "ERPCode", unique: true);
            CreateIndex("dbo.erp_Customers", "ERPCode", unique: true);
        }
        
        public override void Down()
        {
            // These indexes are located by column, which resolves to the default name IX_ERPCode
            // that CreateIndex gave them in Up.
            DropIndex("dbo.erp_Customers", new[] { "ERPCode" });
            DropIndex("dbo.Projects", new[] { "ERPCode" });
            DropIndex("dbo.Employees", new[] { "ERPCode" });
            DropIndex("dbo.Employees", "IX_CorporativeMail");
            AlterColumn("dbo.erp_Customers", "ERPCode", c => c.String(maxLength: 10, unicode: false));
            AlterColumn("dbo.Projects", "ERPCode", c => c.String(maxLength: 10, unicode: false));
            // Employees goes back to an unbounded nullable Unicode string, while the other two
            // tables keep nullable non-Unicode strings of length 10.
            AlterColumn("dbo.Employees", "ERPCode", c => c.String());
            CreateIndex("dbo.Employees", "EnterpriseEmail", unique: true, name: "IX_CorporativeMail");
        }
    }
}
