namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class LatestChanges : DbMigration
    {
        public override void Up()
        {
            Sql(@"
                    -- CORRECCION DUPLICADOS QUE GENERAN CONFLICTO AL CREAR INDICE DE CLAVE UNICA
                    CREATE TABLE [dbo].[erp_CalendarioEmpleados_tmp](
	                    [IdEmpleado] [uniqueidentifier] NOT NULL,
	                    [IdCalendario] [int] NOT NULL
                    ) ON [PRIMARY]
                    GO

                    INSERT INTO [dbo].[erp_CalendarioEmpleados_tmp]
                    SELECT DISTINCT IdEmpleado, IdCalendario from erp_CalendarioEmpleados

                    DROP TABLE [erp_CalendarioEmpleados]
                    GO

                    sp_rename 'erp_CalendarioEmpleados_tmp', 'erp_CalendarioEmpleados'

                    ALTER TABLE [dbo].[erp_CalendarioEmpleados]  WITH CHECK ADD  CONSTRAINT [FK_erp_CalendarioEmpleados_erp_FichasEmpleados] FOREIGN KEY([IdEmpleado])
                    REFERENCES [dbo].[erp_FichasEmpleados] ([IdUser])
                    ON UPDATE CASCADE
                    ON DELETE CASCADE
                    GO

                    ALTER TABLE [dbo].[erp_CalendarioEmpleados] CHECK CONSTRAINT [FK_erp_CalendarioEmpleados_erp_FichasEmpleados]
            ");
            
            AddPrimaryKey("dbo.sc_ServiceCalendar", "IdCalendar");
            RenameColumn("dbo.ERP_AssetAssignments", "IdUser", "IdEmployee");
            RenameIndex(table: "dbo.ERP_AssetAssignments", name: "IX_IdUser", newName: "IX_IdEmployee");
            AddPrimaryKey("dbo.erp_CalendarioEmpleados", new[] { "IdEmpleado", "IdCalendario" });
            CreateIndex("dbo.erp_CalendarioEmpleados", "IdEmpleado");
            CreateIndex("dbo.erp_CalendarioEmpleados", "IdCalendario");
        }
        
        public override void Down()
        {
            DropIndex("dbo.erp_CalendarioEmpleados", new[] { "IdCalendario" });
            DropIndex("dbo.erp_CalendarioEmpleados", new[] { "IdEmpleado" });
            DropPrimaryKey("dbo.erp_CalendarioEmpleados");
            RenameIndex(table: "dbo.ERP_AssetAssignments", name: "IX_IdEmployee", newName: "IX_IdUser");
            RenameColumn("dbo.ERP_AssetAssignments", "IdEmployee", "IdUser");
            DropPrimaryKey("dbo.sc_ServiceCalendar");
        }
    }
}
