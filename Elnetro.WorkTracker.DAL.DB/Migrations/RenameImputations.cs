namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RenameImputations : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameImputations));
        
        string IMigrationMetadata.Id
        {
            get { return "201809100717577_RenameImputations"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            Sql("EXECUTE sp_rename 'dbo.Imputations.IdImputacion', 'ImputationId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.IdEmpleado', 'EmployeeId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.IdTarea', 'TaskId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.FechaAlta', 'CreationDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.FechaInicio', 'StartDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.FechaFin', 'FinnishDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.Horas', 'Hours', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.Comentarios', 'Remmarks', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.IX_IdEmpleado', 'IX_EmployeeId', 'INDEX';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.IX_IdTarea', 'IX_TaskId', 'INDEX';");
        }
        
        public override void Down()
        {
            Sql("EXECUTE sp_rename 'dbo.Imputations.IX_TaskId', 'IX_IdTarea', 'INDEX';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.IX_EmployeeId', 'IX_IdEmpleado', 'INDEX';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.Remmarks', 'Comentarios', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.Hours', 'Horas', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.FinnishDate', 'FechaFin', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.StartDate', 'FechaInicio', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.CreationDate', 'FechaAlta', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.TaskId', 'IdTarea', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.EmployeeId', 'IdEmpleado', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Imputations.ImputationId', 'IdImputacion', 'COLUMN';");
        }
    }
}
