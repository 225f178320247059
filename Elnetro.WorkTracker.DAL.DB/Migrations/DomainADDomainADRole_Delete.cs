/*
 * Drops two tables on upgrade and rebuilds them, empty, on downgrade, so rows removed by Up are
 * not restored by Down.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DomainADDomainADRole_Delete : DbMigration
    {
        public override void Up()
        {
            // Up drops both tables outright and keeps no copy of their data.
            DropTable("dbo.seg_DominiosAD");
            DropTable("dbo.seg_DominiosADRol");
        }
        
        public override void Down()
        {
            // IdDominioRol is a database-generated decimal(18,0) identity; IdDominio is required,
            // but Down declares no foreign key to the domain table.
            CreateTable(
                "dbo.seg_DominiosADRol",
                c => new
                    {
                        IdDominioRol = c.Decimal(nullable: false, precision: 18, scale: 0, identity: true),
                        IdDominio = c.Decimal(nullable: false, precision: 18, scale: 0),
                        Nombre = c.String(maxLength: 255),
                        Descripcion = c.String(maxLength: 100),
                    })
                .PrimaryKey(t => t.IdDominioRol);
            
            // Only idDominio, Estado and the capture and update dates are required; the date store
            // type keeps no time of day, and Contrasena is non-Unicode up to 8000 characters.
            CreateTable(
                "dbo.seg_DominiosAD",
                c => new
                    {
                        idDominio = c.Decimal(nullable: false, precision: 18, scale: 0, identity: true),
                        Nombre = c.String(maxLength: 100),
                        Dominio = c.String(maxLength: 400),
                        UsuarioDominio = c.String(maxLength: 50),
                        Contrasena = c.String(maxLength: 8000, unicode: false),
                        Estado = c.Boolean(nullable: false),
                        FechaCaptura = c.DateTime(nullable: false, storeType: "date"),
                        FechaActualizacion = c.DateTime(nullable: false, storeType: "date"),
                        FechaInactivacion = c.DateTime(storeType: "date"),
                        UsuarioInactivacion = c.String(maxLength: 400),
                    })
                .PrimaryKey(t => t.idDominio);
            
        }
    }
}
