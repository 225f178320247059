/*
 * Reshapes the table linking employees to organizational units into a keyed, indexed form. Up
 * first deletes rows whose UserId has no match in erp_FichasEmpleados and rebuilds the table from
 * its distinct rows. It then renames UserId to IdUser and adds primary keys, indexes and cascading
 * foreign keys. Down reverses the schema steps, but does not bring back the deleted rows.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class OrganizationalUnitEmployee : DbMigration
    {
        public override void Up()
        {
            // Deleting orphan rows here lets the foreign key to erp_FichasEmpleados be created
            // later. Copying only distinct rows into a new table and renaming it back removes rows
            // that repeat all three columns.
            Sql(@"
                    --Elimina registros con clave foranea inexistente.
                    DELETE FROM erp_OrganizationalUnitEmployees WHERE UserId NOT IN (SELECT IdUser FROM erp_FichasEmpleados)
    
                    --Elimina duplicados
                    CREATE TABLE [dbo].[erp_OrganizationalUnitEmployees_tmp](
	                    [IdOrganizationalUnit] [int] NOT NULL,
	                    [UserId] [uniqueidentifier] NOT NULL,
                        [IsResponsible] [bit] NOT NULL
                    )
                    GO

                    INSERT INTO [dbo].[erp_OrganizationalUnitEmployees_tmp]
                    SELECT DISTINCT IdOrganizationalUnit, UserId, IsResponsible from erp_OrganizationalUnitEmployees

                    DROP TABLE [erp_OrganizationalUnitEmployees]
                    GO

                    sp_rename 'erp_OrganizationalUnitEmployees_tmp', 'erp_OrganizationalUnitEmployees'");

            // The column must be renamed first, because the key, index and foreign key calls below
            // all refer to IdUser.
            RenameColumn("dbo.erp_OrganizationalUnitEmployees", "UserId", "IdUser");
            AddPrimaryKey("dbo.erp_OrganizationalUnitEmployees", new[] { "IdOrganizationalUnit", "IdUser" });
            AddPrimaryKey("dbo.erp_OrganizationalUnit", "IdOrganizationalUnit");
            CreateIndex("dbo.erp_OrganizationalUnitEmployees", "IdOrganizationalUnit");
            CreateIndex("dbo.erp_OrganizationalUnitEmployees", "IdUser");
            AddForeignKey("dbo.erp_OrganizationalUnitEmployees", "IdOrganizationalUnit", "dbo.erp_OrganizationalUnit", "IdOrganizationalUnit", cascadeDelete: true);
            AddForeignKey("dbo.erp_OrganizationalUnitEmployees", "IdUser", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
        }
        
        public override void Down()
        {
            // Steps run in the reverse of Up: foreign keys are dropped before the indexes and keys
            // they use, and the column rename comes last.
            DropForeignKey("dbo.erp_OrganizationalUnitEmployees", "IdUser", "dbo.erp_FichasEmpleados");
            DropForeignKey("dbo.erp_OrganizationalUnitEmployees", "IdOrganizationalUnit", "dbo.erp_OrganizationalUnit");
            DropIndex("dbo.erp_OrganizationalUnitEmployees", new[] { "IdUser" });
            DropIndex("dbo.erp_OrganizationalUnitEmployees", new[] { "IdOrganizationalUnit" });
            DropPrimaryKey("dbo.erp_OrganizationalUnit");
            DropPrimaryKey("dbo.erp_OrganizationalUnitEmployees");
            RenameColumn("dbo.erp_OrganizationalUnitEmployees", "IdUser", "UserId");
        }
    }
}
