namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class Changes : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Changes));
        
        string IMigrationMetadata.Id
        {
            get { return "201609060903497_Changes"; }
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
            this.Sql("DELETE aspnet_UsersInRoles where UserId in (\r\n                '154EA2AE-D779-4E61-BC94-0E460F33A6F4',\r\n                '60027BBE-7060-4174-9E8D-49173E035A73',\r\n                '9B979A11-D4B8-4A44-A9FD-54CC03E4FE4C',\r\n                '2F3866D8-ECE5-4B03-A277-7CF02B5F43B7',\r\n                'C346158E-4255-4CF9-9484-DB05BA7CE5AE'\r\n            )");
            this.Sql("DELETE aspnet_Membership where UserId in (\r\n                '154EA2AE-D779-4E61-BC94-0E460F33A6F4',\r\n                '60027BBE-7060-4174-9E8D-49173E035A73',\r\n                '9B979A11-D4B8-4A44-A9FD-54CC03E4FE4C',\r\n                '2F3866D8-ECE5-4B03-A277-7CF02B5F43B7',\r\n                'C346158E-4255-4CF9-9484-DB05BA7CE5AE'\r\n            )");
            this.Sql("DELETE aspnet_Users where UserId in (\r\n                '154EA2AE-D779-4E61-BC94-0E460F33A6F4',\r\n                '60027BBE-7060-4174-9E8D-49173E035A73',\r\n                '9B979A11-D4B8-4A44-A9FD-54CC03E4FE4C',\r\n                '2F3866D8-ECE5-4B03-A277-7CF02B5F43B7',\r\n                'C346158E-4255-4CF9-9484-DB05BA7CE5AE'\r\n            )");
            this.Sql("DELETE erp_WorkdayTypesEmployees where IdUser in (\r\n                'A8268C7A-185C-4701-9CC0-5BF9DD984BD4',\r\n                '66656BCB-0D06-4421-9F43-C0AAD35DE461',\r\n                'CBD780DE-2331-4A2F-A6E7-D29941A6BE40',\r\n                '154EA2AE-D779-4E61-BC94-0E460F33A6F4',\r\n                '6DD2F30F-9181-4ECB-B5C5-1C84014A0338',\r\n                '25454256-0266-469A-838E-2968BFCCDE51',\r\n                'BA7E6AFE-F017-4E34-BE4A-88F9F37751EE',\r\n                '7BFDC962-EBEE-429E-81CF-B61123A745CB'\r\n            )");
            this.Sql("DELETE erp_FichasEmpleados where IdUser in (\r\n                'A8268C7A-185C-4701-9CC0-5BF9DD984BD4',\r\n                '66656BCB-0D06-4421-9F43-C0AAD35DE461',\r\n                'CBD780DE-2331-4A2F-A6E7-D29941A6BE40',\r\n                '154EA2AE-D779-4E61-BC94-0E460F33A6F4',\r\n                '6DD2F30F-9181-4ECB-B5C5-1C84014A0338',\r\n                '25454256-0266-469A-838E-2968BFCCDE51',\r\n                'BA7E6AFE-F017-4E34-BE4A-88F9F37751EE',\r\n                '7BFDC962-EBEE-429E-81CF-B61123A745CB'\r\n            )");
            this.Sql("DELETE erp_ImputacionHoras where IdEmpleado in (\r\n                '9679AB4F-5FE4-4F36-A3E8-EDEDDFD978DB',\r\n                '12107913-0D1B-4D24-A371-027F9BFDD49F')");

            this.DropPrimaryKey("dbo.erp_CalendarioEmpleados");
            this.DropColumn("dbo.erp_CalendarioEmpleados", "Id");
            this.Sql("ALTER TABLE erp_TareasGrupos DROP CONSTRAINT PK_erp_TareasGrupos");
            this.DropColumn("dbo.erp_TareasGrupos", "IdTareaGrupo");
            this.Sql("ALTER TABLE erp_ProyectosGruposEmpleados DROP CONSTRAINT PK_ProyectosGruposEmpleados");
            this.DropColumn("dbo.erp_ProyectosGruposEmpleados", "IdProyectoGrupoEmpleado");
            this.Sql("ALTER TABLE erp_PlantillasGruposEmpleados DROP CONSTRAINT PK_PlantillasGruposEmpleados");
            this.DropColumn("dbo.erp_PlantillasGruposEmpleados", "IdPlantillaGrupoEmpleado");
            this.AddPrimaryKey("dbo.erp_ProyectosGruposEmpleados", new string[] { "IdGrupo", "IdEmpleado" });


            this.DropForeignKey("dbo.erp_CalendarioEmpleados", "IdEmpleado", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_ImputacionHoras", "Employee_Id", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.ERP_AssetAssignments", "IdUser", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_ProyectosGruposEmpleados", "IdEmpleado", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.hld_Holidays", "IdResponsable", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_FichasEmpleados", "Responsable", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_OrganizationalUnitEmployees", "IdUser", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.hld_Holidays", "IdEmpleado", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_PlantillasGruposEmpleados", "IdEmpleado", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_TareasGrupos", "IdTarea", "dbo.erp_Tareas");
            this.DropForeignKey("dbo.erp_ImputacionHoras", "IdTarea", "dbo.erp_Tareas");
            this.DropForeignKey("dbo.erp_PlantillasTareas", "IdPlantilla", "dbo.erp_Plantillas");
            this.DropForeignKey("dbo.erp_PlantillasGrupos", "IdPlantilla", "dbo.erp_Plantillas");
            this.DropIndex("dbo.erp_ImputacionHoras", new[] { "IdTarea" });
            this.DropIndex("dbo.hld_Holidays", new[] { "IdEmpleado" });
            this.DropIndex("dbo.hld_Holidays", new[] { "IdResponsable" });
            this.Sql("ALTER TABLE erp_ImputacionHoras DROP CONSTRAINT PK_erp_ImputacionHoras");
            this.Sql("ALTER TABLE erp_ProyectosEmpleados DROP CONSTRAINT PK_erp_ProyectosEmpleados");
            this.Sql("ALTER TABLE erp_ProyectosResponsables DROP CONSTRAINT PK_erp_ProyectosResponsables");
            this.AddPrimaryKey("dbo.erp_ImputacionHoras", "IdImputacion");
            this.AddPrimaryKey("dbo.erp_ProyectosEmpleados", "IdProyectoEmpleado");
            this.AddPrimaryKey("dbo.erp_ProyectosResponsables", "IdProyectoResponsable");
            this.AddPrimaryKey("dbo.erp_TareasGrupos", new[] { "IdTarea", "IdGrupo" });
            this.CreateIndex("dbo.erp_ImputacionHoras", "IdEmpleado");
            this.CreateIndex("dbo.erp_ImputacionHoras", "IdTarea");
            this.CreateIndex("dbo.hld_Holidays", "IdEmpleado");
            this.CreateIndex("dbo.hld_Holidays", "IdResponsable");
            this.CreateIndex("dbo.erp_TareasGrupos", "IdTarea");
            this.AddForeignKey("dbo.erp_FichasEmpleados", "IdUser", "dbo.aspnet_Users", "UserId", cascadeDelete: true);
            this.AddForeignKey("dbo.erp_ImputacionHoras", "IdEmpleado", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
            this.AddForeignKey("dbo.ERP_AssetAssignments", "IdUser", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
            this.AddForeignKey("dbo.hld_Holidays", "IdResponsable", "dbo.erp_FichasEmpleados", "IdUser");
            this.AddForeignKey("dbo.erp_FichasEmpleados", "Responsable", "dbo.erp_FichasEmpleados", "IdUser");
            this.AddForeignKey("dbo.erp_OrganizationalUnitEmployees", "IdUser", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
            this.AddForeignKey("dbo.hld_Holidays", "IdEmpleado", "dbo.erp_FichasEmpleados", "IdUser");
            this.AddForeignKey("dbo.erp_ImputacionHoras", "IdTarea", "dbo.erp_Tareas", "IdTarea", cascadeDelete: true);
        }
        
        public override void Down()
        {
            this.AddColumn("dbo.erp_CalendarioEmpleados", "Id", c => c.Int(nullable: false, identity: true));
            this.AddColumn("dbo.erp_TareasGrupos", "IdTareaGrupo", c => c.Int(nullable: false, identity: true));
            this.AddColumn("dbo.erp_ProyectosGruposEmpleados", "IdProyectoGrupoEmpleado", c => c.Int(nullable: false, identity: true));
            this.AddColumn("dbo.erp_PlantillasGruposEmpleados", "IdPlantillaGrupoEmpleado", c => c.Int(nullable: false, identity: true));
            this.DropForeignKey("dbo.erp_PlantillasGrupos", "IdPlantilla", "dbo.erp_Plantillas");
            this.DropForeignKey("dbo.erp_PlantillasTareas", "IdPlantilla", "dbo.erp_Plantillas");
            this.DropForeignKey("dbo.erp_ImputacionHoras", "IdTarea", "dbo.erp_Tareas");
            this.DropForeignKey("dbo.hld_Holidays", "IdEmpleado", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_OrganizationalUnitEmployees", "IdUser", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_FichasEmpleados", "Responsable", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.hld_Holidays", "IdResponsable", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.ERP_AssetAssignments", "IdUser", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_ImputacionHoras", "IdEmpleado", "dbo.erp_FichasEmpleados");
            this.DropForeignKey("dbo.erp_FichasEmpleados", "IdUser", "dbo.aspnet_Users");
            this.DropIndex("dbo.erp_TareasGrupos", new[] { "IdTarea" });
            this.DropIndex("dbo.hld_Holidays", new[] { "IdResponsable" });
            this.DropIndex("dbo.hld_Holidays", new[] { "IdEmpleado" });
            this.DropIndex("dbo.erp_ImputacionHoras", new[] { "IdTarea" });
            this.DropIndex("dbo.erp_ImputacionHoras", new[] { "Employee_Id" });
            this.DropIndex("dbo.erp_CalendarioEmpleados", new[] { "IdEmpleado" });
            this.DropPrimaryKey("dbo.erp_TareasGrupos");
            this.DropPrimaryKey("dbo.erp_ProyectosResponsables");
            this.DropPrimaryKey("dbo.erp_ProyectosEmpleados");
            this.DropPrimaryKey("dbo.erp_Plantillas");
            this.DropPrimaryKey("dbo.erp_Tareas");
            this.DropPrimaryKey("dbo.erp_ImputacionHoras");
            this.DropPrimaryKey("dbo.erp_FichasEmpleados");
            this.AlterColumn("dbo.erp_TareasGrupos", "IdTarea", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            this.AlterColumn("dbo.erp_ProyectosResponsables", "IdEmpleado", c => c.Guid(nullable: false));
            this.AlterColumn("dbo.erp_ProyectosResponsables", "IdProyectoResponsable", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            this.AlterColumn("dbo.erp_ProyectosEmpleados", "IdEmpleado", c => c.Guid(nullable: false));
            this.AlterColumn("dbo.erp_ProyectosEmpleados", "IdProyectoEmpleado", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            this.AlterColumn("dbo.erp_Plantillas", "IdEmpleado", c => c.Int(nullable: false));
            this.AlterColumn("dbo.erp_Plantillas", "IdPlantilla", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            this.AlterColumn("dbo.hld_Holidays", "IdResponsable", c => c.Guid(nullable: false));
            this.AlterColumn("dbo.hld_Holidays", "IdEmpleado", c => c.Guid(nullable: false));
            this.AlterColumn("dbo.erp_Tareas", "IdTarea", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            this.AlterColumn("dbo.erp_ImputacionHoras", "IdEmpleado", c => c.Guid());
            this.AlterColumn("dbo.erp_ImputacionHoras", "IdTarea", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            this.AlterColumn("dbo.erp_ImputacionHoras", "IdEmpleado", c => c.Guid(nullable: false));
            this.AlterColumn("dbo.erp_ImputacionHoras", "IdImputacion", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            this.AlterColumn("dbo.erp_FichasEmpleados", "IdUser", c => c.Guid(nullable: false));
            this.AddPrimaryKey("dbo.erp_TareasGrupos", new[] { "IdTareaGrupo", "IdTarea", "IdGrupo" }, name: "PK_erp_TareasGrupos");
            this.AddPrimaryKey("dbo.erp_ProyectosEmpleados", new[] { "IdProyecto", "IdProyectoEmpleado", "IdEmpleado" }, name: "PK_erp_ProyectosEmpleados");
            this.AddPrimaryKey("dbo.erp_ProyectosResponsables", new[] { "IdProyectoResponsable", "IdEmpleado" }, name: "PK_erp_ProyectosResponsables");
            this.AddPrimaryKey("dbo.erp_ImputacionHoras", new[] { "IdImputacion", "IdTarea", "IdEmpleado" }, name: "PK_erp_ImputacionHoras");
            this.AddPrimaryKey("dbo.erp_ProyectosGruposEmpleados", new[] { "IdProyectoGrupoEmpleado", "IdGrupo", "IdEmpleado" }, name: "PK_ProyectosGruposEmpleados");
            this.AddPrimaryKey("dbo.erp_PlantillasGruposEmpleados", new[] { "IdPlantilla", "IdGrupo", "IdEmpleado" }, name: "PK_PlantillasGruposEmpleados");
            this.AddPrimaryKey("dbo.erp_Plantillas", "IdPlantilla", name: "PK_erp_Plantillas");
            this.AddPrimaryKey("dbo.erp_CalendarioEmpleados", "Id");
            this.AddPrimaryKey("dbo.erp_FichasEmpleados", "IdUser", name: "PK_erp_FichasEmpleados");
            this.CreateIndex("dbo.erp_TareasGrupos", "IdTarea");
            this.CreateIndex("dbo.hld_Holidays", "IdResponsable");
            this.CreateIndex("dbo.hld_Holidays", "IdEmpleado");
            this.CreateIndex("dbo.erp_ImputacionHoras", "Employee_Id");
            this.CreateIndex("dbo.erp_ImputacionHoras", "IdTarea");
            this.CreateIndex("dbo.erp_CalendarioEmpleados", "IdEmpleado");
            this.AddForeignKey("dbo.erp_ImputacionHoras", "IdTarea", "dbo.erp_Tareas", "IdTarea", cascadeDelete: true);
            this.AddForeignKey("dbo.erp_TareasGrupos", "IdTarea", "dbo.erp_Tareas", "IdTarea", cascadeDelete: true);
            this.AddForeignKey("dbo.erp_PlantillasGruposEmpleados", "IdEmpleado", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
            this.AddForeignKey("dbo.hld_Holidays", "IdEmpleado", "dbo.erp_FichasEmpleados", "IdUser");
            this.AddForeignKey("dbo.erp_OrganizationalUnitEmployees", "IdUser", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
            this.AddForeignKey("dbo.erp_FichasEmpleados", "Responsable", "dbo.erp_FichasEmpleados", "IdUser");
            this.AddForeignKey("dbo.hld_Holidays", "IdResponsable", "dbo.erp_FichasEmpleados", "IdUser");
            this.AddForeignKey("dbo.ERP_AssetAssignments", "IdUser", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
            this.AddForeignKey("dbo.erp_CalendarioEmpleados", "IdEmpleado", "dbo.erp_FichasEmpleados", "IdUser", cascadeDelete: true);
        }
    }
}
