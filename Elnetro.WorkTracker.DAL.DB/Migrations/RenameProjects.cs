namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RenameProjects : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameProjects));
        
        string IMigrationMetadata.Id
        {
            get { return "201809101335029_RenameProjects"; }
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
            Sql("EXECUTE sp_rename 'dbo.ProjectGroups.IdProyectoGrupo', 'ProjectGroupId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroups.IdProyecto', 'ProjectId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroups.Nombre', 'Name', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroups.Descripcion', 'Description', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.IdProyectoEmpleado', 'ProjectManagerId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.IdProyecto', 'ProjectId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.IdEmpleado', 'EmployeeId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroupEmployees.IdGrupo', 'GroupId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroupEmployees.IdEmpleado', 'EmployeeId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.IX_IdProyecto', 'IX_ProjectId', 'INDEX';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.IX_IdEmpleado', 'IX_EmployeeId', 'INDEX';");
        }
        
        public override void Down()
        {
            Sql("EXECUTE sp_rename 'dbo.ProjectGroups.ProjectGroupId', 'IdProyectoGrupo', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroups.ProjectId', 'IdProyecto', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroups.Name', 'Nombre', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroups.Description', 'Descripcion', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.ProjectManagerId', 'IdProyectoEmpleado', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.ProjectId', 'IdProyecto', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.EmployeeId', 'IdEmpleado', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroupEmployees.GroupId', 'IdGrupo', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectGroupEmployees.EmployeeId', 'IdEmpleado', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.IX_ProjectId', 'IX_IdProyecto', 'INDEX';");
            Sql("EXECUTE sp_rename 'dbo.ProjectManagers.IX_EmployeeId', 'IX_IdEmpleado', 'INDEX';");
        }
    }
}
