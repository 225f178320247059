namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed class RenameTables : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Sql("EXEC sp_rename 'erp_Customers', 'Customers'");
            Sql("EXEC sp_rename 'erp_OrganizationalUnitEmployees', 'OrganizationalUnitEmployees'");
            Sql("EXEC sp_rename 'erp_OrganizationalUnit', 'OrganizationalUnit'");
            Sql("EXEC sp_rename 'erp_PlantillasGrupos', 'TemplatesGroups'");
            Sql("EXEC sp_rename 'erp_Plantillas', 'Templates'");
            Sql("EXEC sp_rename 'erp_PlantillasTareas', 'TemplatesTasks'");
            Sql("EXEC sp_rename 'erp_ExternalLocations', 'ExternalLocations'");
            Sql("EXEC sp_rename 'erp_Proveedores', 'Providers'");
            Sql("EXEC sp_rename 'erp_PlantillasGruposEmpleados', 'TemplatesGroupsEmployees'");
            Sql("EXEC sp_rename 'sc_UserCalendars', 'UserCalendars'");
            Sql("EXEC sp_rename 'erp_AccessLogs', 'obsolete_erp_AccessLogs'");
            Sql("EXEC sp_rename 'com_Organizaciones', 'obsolete_com_Organizaciones'");
        }
        
        public override void Down()
        {
            Sql("EXEC sp_rename 'Customers', 'erp_Customers'");
            Sql("EXEC sp_rename 'OrganizationalUnitEmployees', 'erp_OrganizationalUnitEmployees'");
            Sql("EXEC sp_rename 'OrganizationalUnit', 'erp_OrganizationalUnit'");
            Sql("EXEC sp_rename 'TemplatesGroups', 'erp_PlantillasGrupos'");
            Sql("EXEC sp_rename 'Templates', 'erp_Plantillas'");
            Sql("EXEC sp_rename 'TemplatesTasks', 'erp_PlantillasTareas'");
            Sql("EXEC sp_rename 'ExternalLocations', 'erp_ExternalLocations'");
            Sql("EXEC sp_rename 'Providers', 'erp_Proveedores'");
            Sql("EXEC sp_rename 'TemplatesGroupsEmployees', 'erp_PlantillasGruposEmpleados'");
            Sql("EXEC sp_rename 'UserCalendars', 'sc_UserCalendars'");
            Sql("EXEC sp_rename 'obsolete_erp_AccessLogs', 'erp_AccessLogs'");
            Sql("EXEC sp_rename 'obsolete_com_Organizaciones', 'com_Organizaciones'");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201807050948386_RenameTables"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(RenameTables));
    }
}
