namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class CustomersAndOtherResourcesRelatedThings : DbMigration
    {
        public override void Up()
        {
            RenameTable(name: "dbo.erp_RecursosExternos", newName: "erp_Customers");
            RenameTable(name: "dbo.erp_RecursosExternosLocalizaciones", newName: "erp_ExternalLocations");
            DropTable("dbo.erp_RecursosExternosAcciones");
            RenameTable(name: "dbo.erp_RecursosExternosContactos", newName: "Contacts");
            RenameColumn(table: "dbo.erp_Customers", name: "Nombre", newName: "Name");
            RenameColumn(table: "dbo.erp_Customers", name: "FilaActiva", newName: "IsActive");
            RenameColumn(table: "dbo.erp_Customers", name: "Direccion", newName: "Address");
            RenameColumn(table: "dbo.erp_Customers", name: "Telefono", newName: "Phone");
            RenameColumn(table: "dbo.erp_Customers", name: "Notas", newName: "Comments");
            RenameColumn(table: "dbo.erp_Customers", name: "FechaAlta", newName: "CreationDate");
            DropColumn("dbo.erp_Customers", "IdTipo");
            DropColumn("dbo.erp_Customers", "FechaBaja");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "IDLocalizacion", newName: "IDLocation");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Nombre", newName: "Name");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Direccion", newName: "Address");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Telefono", newName: "Phone");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Latitud", newName: "Latitude");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Longitud", newName: "Longitude");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Notas", newName: "Notes");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "FilaActiva", newName: "ActiveRow");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "FechaAlta", newName: "CreationDate");
            DropColumn("dbo.erp_ExternalLocations", "FechaBaja");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.erp_RecursosExternosAcciones",
                c => new
                    {
                        IDAccion = c.Decimal(nullable: false, precision: 18, scale: 0, identity: true),
                        IdRecursoExterno = c.Decimal(nullable: false, precision: 18, scale: 0),
                        Descripcion = c.String(maxLength: 50),
                        Ruta = c.String(maxLength: 4000),
                        Tipo = c.String(maxLength: 50),
                        Valor1 = c.Decimal(precision: 18, scale: 0),
                        FechaInicio = c.DateTime(storeType: "date"),
                        FechaFin = c.DateTime(storeType: "date"),
                        FilaActiva = c.Boolean(),
                        FechaAlta = c.DateTime(storeType: "date"),
                        FechaBaja = c.DateTime(storeType: "date"),
                    })
                .PrimaryKey(t => t.IDAccion);
            
            AddColumn("dbo.erp_ExternalLocations", "FechaBaja", c => c.DateTime(storeType: "date"));
            AddColumn("dbo.erp_Customers", "FechaBaja", c => c.DateTime(storeType: "date"));
            AddColumn("dbo.erp_Customers", "IdTipo", c => c.Decimal(nullable: false, precision: 18, scale: 0));
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "CreationDate", newName: "FechaAlta");
            RenameColumn(table: "dbo.erp_Customers", name: "CreationDate", newName: "FechaAlta");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "ActiveRow", newName: "FilaActiva");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Notes", newName: "Notas");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Longitude", newName: "Longitud");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Latitude", newName: "Latitud");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Phone", newName: "Telefono");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Address", newName: "Direccion");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "Name", newName: "Nombre");
            RenameColumn(table: "dbo.erp_ExternalLocations", name: "IDLocation", newName: "IDLocalizacion");
            RenameColumn(table: "dbo.erp_Customers", name: "Comments", newName: "Notas");
            RenameColumn(table: "dbo.erp_Customers", name: "Phone", newName: "Telefono");
            RenameColumn(table: "dbo.erp_Customers", name: "Address", newName: "Direccion");
            RenameColumn(table: "dbo.erp_Customers", name: "IsActive", newName: "FilaActiva");
            RenameColumn(table: "dbo.erp_Customers", name: "Name", newName: "Nombre");
            RenameTable(name: "dbo.erp_ExternalLocations", newName: "erp_RecursosExternosLocalizaciones");
            RenameTable(name: "dbo.erp_Customers", newName: "erp_RecursosExternos");
            RenameTable(name: "dbo.Contacts", newName: "erp_RecursosExternosContactos");
        }
    }
}
