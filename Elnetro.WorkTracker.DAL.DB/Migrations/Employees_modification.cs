/*
 * Moves the employee table to English names. An embedded SQL script runs first. Then the table and
 * fifteen of its columns are renamed, and the indexes are aligned with the new names. Down undoes
 * the renames in roughly reverse order and restores the table name last.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Employees_modification : DbMigration
    {
        public override void Up()
        {
            // The script is looked up by its full embedded-resource name, so moving or renaming
            // the file breaks it. It runs before any rename, so it sees the old table and column
            // names.
            SqlResource("Elnetro.WorkTracker.DAL.DB.Scripts.201703021311422_Employees_modification.sql");
            // The table is renamed first, so every later call here addresses dbo.Employees.
            this.RenameTable("dbo.erp_FichasEmpleados", "Employees");
            this.RenameColumn("dbo.Employees", "Nombre", "Name");
            this.RenameColumn("dbo.Employees", "Apellido", "Surname");
            this.RenameColumn("dbo.Employees", "Telefono", "Phone");
            this.RenameColumn("dbo.Employees", "ExtensionTelefono", "PhoneExt");
            this.RenameColumn("dbo.Employees", "Foto", "Photo");
            this.RenameColumn("dbo.Employees", "FechaCreacion", "CreationDate");
            this.RenameColumn("dbo.Employees", "Responsable", "IdManager");
            this.RenameColumn("dbo.Employees", "Idioma", "Language");
            this.RenameColumn("dbo.Employees", "Baja", "Fire");
            this.RenameColumn("dbo.Employees", "FechaAltaEmpresa", "AdmissionDate");
            this.RenameColumn("dbo.Employees", "FechaBaja", "FireDate");
            this.RenameColumn("dbo.Employees", "IdUbicacion", "IdLocation");
            this.RenameColumn("dbo.Employees", "CorreoCorporativo", "EnterpriseEmail");
            this.RenameColumn("dbo.Employees", "CorreoElectronico", "PrivateEmail");
            this.RenameColumn("dbo.Employees", "UltimaVerificacionImputaciones", "LastAssignmentCheckingDate");
            // Renaming a column does not rename its index, so the manager index is renamed
            // separately.
            this.RenameIndex("dbo.Employees", "IX_Responsable", "IX_IdManager");
            this.CreateIndex("dbo.Employees", "IdLocation", false, "IX_IdLocation");
            // This unique index cannot be built if two employees already share a corporate email,
            // and it rejects such duplicates afterwards.
            this.CreateIndex("dbo.Employees", "EnterpriseEmail", true, "IX_EnterpriseEmail");
        }
        
        public override void Down()
        {
            // Indexes are handled while the columns still have their English names; the location
            // index is dropped just before its column is renamed back.
            this.DropIndex("dbo.Employees", "IX_EnterpriseEmail");
            this.DropIndex("dbo.Employees", "IX_CorporativeMail");
            this.RenameIndex("dbo.Employees", "IX_IdManager", "IX_Responsable");
            this.RenameColumn("dbo.Employees", "LastAssignmentCheckingDate", "UltimaVerificacionImputaciones");
            this.RenameColumn("dbo.Employees", "EnterpriseEmail", "CorreoCorporativo");
            this.RenameColumn("dbo.Employees", "PrivateEmail", "CorreoElectronico");
            this.DropIndex("dbo.Employees", "IX_IdLocation");
            this.RenameColumn("dbo.Employees", "IdLocation", "IdUbicacion");
            this.RenameColumn("dbo.Employees", "FireDate", "FechaBaja");
            this.RenameColumn("dbo.Employees", "AdmissionDate", "FechaAltaEmpresa");
            this.RenameColumn("dbo.Employees", "Fire", "Baja");
            this.RenameColumn("dbo.Employees", "Language", "Idioma");
            this.RenameColumn("dbo.Employees", "IdManager", "Responsable");
            this.RenameColumn("dbo.Employees", "CreationDate", "FechaCreacion");
            this.RenameColumn("dbo.Employees", "Photo", "Foto");
            this.RenameColumn("dbo.Employees", "PhoneExt", "ExtensionTelefono");
            this.RenameColumn("dbo.Employees", "Phone", "Telefono");
            this.RenameColumn("dbo.Employees", "Surname", "Apellido");
            this.RenameColumn("dbo.Employees", "Name", "Nombre");
            // The table rename comes last because every step above uses the English table name.
            this.RenameTable("dbo.Employees", "erp_FichasEmpleados");
        }
    }
}
