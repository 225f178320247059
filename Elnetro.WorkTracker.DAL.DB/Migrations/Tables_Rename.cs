/*
 * Renames eleven tables in the dbo schema, dropping their ERP_ or erp_ prefixes and giving them
 * English names, such as erp_ImputacionHoras becoming Imputations. Up and Down are exact inverses:
 * Down lists the same pairs in reverse order, so rolling back returns every table to its earlier
 * name.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Tables_Rename : DbMigration
    {
        /// <summary>
        /// The old name carries the dbo schema while the new name is a bare table name, so each
        /// table stays in dbo.
        /// </summary>
        public override void Up()
        {
            RenameTable(name: "dbo.ERP_AssetAssignments", newName: "AssetAssignments");
            RenameTable(name: "dbo.ERP_Assets", newName: "Assets");
            RenameTable(name: "dbo.ERP_AssetCategories", newName: "AssetCategories");
            RenameTable(name: "dbo.erp_ProyectosResponsables", newName: "ProjectManagers");
            RenameTable(name: "dbo.erp_ProyectosGrupos", newName: "ProjectGroups");
            RenameTable(name: "dbo.erp_Tareas", newName: "Tasks");
            RenameTable(name: "dbo.erp_ImputacionHoras", newName: "Imputations");
            RenameTable(name: "dbo.erp_Ubicaciones", newName: "Locations");
            RenameTable(name: "dbo.erp_Emails", newName: "Emails");
            RenameTable(name: "dbo.erp_ProyectosGruposEmpleados", newName: "ProjectGroupEmployees");
            RenameTable(name: "dbo.erp_TareasGrupos", newName: "TaskGroups");
        }
        
        /// <summary>
        /// Each old name is restored with its original casing, so the ERP_ asset tables and the
        /// lowercase erp_ tables come back exactly as they were.
        /// </summary>
        public override void Down()
        {
            RenameTable(name: "dbo.TaskGroups", newName: "erp_TareasGrupos");
            RenameTable(name: "dbo.ProjectGroupEmployees", newName: "erp_ProyectosGruposEmpleados");
            RenameTable(name: "dbo.Emails", newName: "erp_Emails");
            RenameTable(name: "dbo.Locations", newName: "erp_Ubicaciones");
            RenameTable(name: "dbo.Imputations", newName: "erp_ImputacionHoras");
            RenameTable(name: "dbo.Tasks", newName: "erp_Tareas");
            RenameTable(name: "dbo.ProjectGroups", newName: "erp_ProyectosGrupos");
            RenameTable(name: "dbo.ProjectManagers", newName: "erp_ProyectosResponsables");
            RenameTable(name: "dbo.AssetCategories", newName: "ERP_AssetCategories");
            RenameTable(name: "dbo.Assets", newName: "ERP_Assets");
            RenameTable(name: "dbo.AssetAssignments", newName: "ERP_AssetAssignments");
        }
    }
}
