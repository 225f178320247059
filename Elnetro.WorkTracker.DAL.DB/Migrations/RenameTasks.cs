namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RenameTasks : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameTasks));
        
        string IMigrationMetadata.Id
        {
            get { return "201809110800160_RenameTasks"; }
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
            Sql("EXECUTE sp_rename 'dbo.Tasks.IdTarea', 'TaskId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.Nombre', 'Name', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.IdProyecto', 'ProjectId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.FilaActiva', 'ActiveRow', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.FechaAlta', 'CreationDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.FechaBaja', 'EndDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.FechaInicio', 'StartDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.FechaFin', 'FinnishDate', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TaskGroups.IdTarea', 'TaskId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TaskGroups.IdGrupo', 'GroupId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TaskGroups.IX_IdTarea', 'IX_TaskId', 'INDEX';");
        }
        
        public override void Down()
        {
            Sql("EXECUTE sp_rename 'dbo.Tasks.TaskId', 'IdTarea', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.Name', 'Nombre', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.ProjectId', 'IdProyecto', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.ActiveRow', 'FilaActiva', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.CreationDate', 'FechaAlta', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.EndDate', 'FechaBaja', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.StartDate', 'FechaInicio', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Tasks.FinnishDate', 'FechaFin', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TaskGroups.TaskId', 'IdTarea', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TaskGroups.GroupId', 'IdGrupo', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TaskGroups.IX_TaskId', 'IX_IdTarea', 'INDEX';");
        }
    }
}
