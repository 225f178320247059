namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RenameHolidays : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Sql("EXECUTE sp_rename 'dbo.Holidays.IdEmpleado', 'EmployeeId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.IdResponsable', 'ResponsibleId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.FechaInicio', 'StartDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.FechaFin', 'FinnishDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.Estado', 'Status', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.FechaDecision', 'ResolutionDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.ObservacionesEmpleado', 'EmployeeRemarks', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.ObservacionesResponsable', 'ResponsibleRemarks', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.FilaActiva', 'ActiveRow', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.FechaAlta', 'AdmissionDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.FechaBaja', 'FireDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.IdRealizaAccion', 'DoAction', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.IX_IdEmpleado', 'IX_EmployeeId', 'INDEX';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.IX_IdResponsable', 'IX_ResponsibleId', 'INDEX';");
        }
        
        public override void Down()
        {
            Sql("EXECUTE sp_rename 'dbo.Holidays.EmployeeId', 'IdEmpleado', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.ResponsibleId', 'IdResponsable', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.StartDate', 'FechaInicio', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.FinnishDate', 'FechaFin', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.Status', 'Estado', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.ResolutionDate', 'FechaDecision', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.EmployeeRemarks', 'ObservacionesEmpleado', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.ResponsibleRemarks', 'ObservacionesResponsable', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.ActiveRow', 'FilaActiva', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.AdmissionDate', 'FechaAlta', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.FireDate', 'FechaBaja', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.DoAction', 'IdRealizaAccion', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.IX_EmployeeId', 'IX_IdEmpleado', 'INDEX';");
            Sql("EXECUTE sp_rename 'dbo.Holidays.IX_ResponsibleId', 'IX_IdResponsable', 'INDEX';");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201809100644323_RenameHolidays"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameHolidays));
    }
}
