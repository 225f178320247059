namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RenameTemplates : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameTemplates));
        
        string IMigrationMetadata.Id
        {
            get { return "201809120646238_RenameTemplates"; }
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
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroups.IdPlantillaGrupo', 'TemplateGroupId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroups.IdPlantilla', 'TemplateId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroups.Nombre', 'Name', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroups.Descripcion', 'Description', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Templates.IdPlantilla', 'TemplateId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Templates.Nombre', 'Name', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Templates.Fecha', 'Date', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Templates.IdEmpleado', 'EmployeeId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesTasks.IdTareaPlantilla', 'TemplateTaskId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesTasks.Nombre', 'Name', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesTasks.IdPlantilla', 'TemplateId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroupsEmployees.IdPlantillaGrupo', 'TemplateGroupId', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroupsEmployees.IdEmpleado', 'EmployeeId', 'COLUMN';");
        }
        
        public override void Down()
        {
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroups.TemplateGroupId', 'IdPlantillaGrupo', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroups.TemplateId', 'IdPlantilla', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroups.Name', 'Nombre', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroups.Description', 'Descripcion', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Templates.TemplateId', 'IdPlantilla', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Templates.Name', 'Nombre', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Templates.Date', 'Fecha', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.Templates.EmployeeId', 'IdEmpleado', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesTasks.TemplateTaskId', 'IdTareaPlantilla', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesTasks.Name', 'Nombre', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesTasks.TemplateId', 'IdPlantilla', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroupsEmployees.TemplateGroupId', 'IdPlantillaGrupo', 'COLUMN';");
            Sql("EXECUTE sp_rename 'dbo.TemplatesGroupsEmployees.EmployeeId', 'IdEmpleado', 'COLUMN';");
        }
    }
}
