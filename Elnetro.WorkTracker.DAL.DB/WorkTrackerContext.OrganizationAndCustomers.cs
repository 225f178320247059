/*
 * Maps the organizational unit, unit-employee link, supplier, customer and contact entities to
 * their SQL Server tables with Entity Framework 6's fluent API. Each private static method takes
 * the shared DbModelBuilder and sets the table name, key, column names, store types and lengths
 * for one entity. The organizational-unit method also declares the two one-to-many relationships
 * whose foreign keys the employee link and calendars depend on. These settings only shape the
 * model if they are applied before EF builds it.
 */
namespace Elnetro.WorkTracker.DAL.DB
{
    using Elnetro.WorkTracker.Entities;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure.Annotations;

    /// <summary>
    /// Clase: WorkTracker Context
    /// </summary>
    public partial class WorkTrackerContext
        : DbContext
    {
        #region Private Methods
        /// <summary>
        /// Configure Organizational Unit
        /// </summary>
        /// <param name="modelbuilder">Model Builder</param>
        private static void ConfigureOrganizationalUnit(DbModelBuilder modelbuilder)
        {
            // Single-column key on Id. The anonymous-type form is equivalent to k => k.Id.
            modelbuilder.Entity<OrganizationalUnit>().Map(m => m.ToTable("OrganizationalUnit")).HasKey(k => new { k.Id });

            #region Fields
            // The property stays Id in code but the column is IdOrganizationalUnit. Under EF's
            // default convention an int single key is treated as database-generated identity.
            modelbuilder.Entity<OrganizationalUnit>().Property(p => p.Id).HasColumnName("IdOrganizationalUnit").HasColumnType("int");
            modelbuilder.Entity<OrganizationalUnit>().Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(250);
            // The "date" store type keeps no time of day, so a DateTime of 14:30 on some day reads
            // back as midnight of that day.
            modelbuilder.Entity<OrganizationalUnit>().Property(p => p.CreationDate).HasColumnName("CreationDate").HasColumnType("date");
            modelbuilder.Entity<OrganizationalUnit>().Property(p => p.LastEditionDate).HasColumnName("LastEditionDate").HasColumnType("date");
            // varchar is non-Unicode and limited to 10 characters, unlike the nvarchar Name.
            modelbuilder.Entity<OrganizationalUnit>().Property(p => p.ErpCode).HasColumnName("ERPCode").HasColumnType("varchar").HasMaxLength(10);
            // IdParent is the only column in this entity marked nullable, so a unit may have no
            // parent.
            modelbuilder.Entity<OrganizationalUnit>().Property(p => p.IdParent).HasColumnName("IdParent").HasColumnType("int").IsOptional();
            #endregion Fields

            #region References
            // Relation 1: TblOrganizationalUnit -> TblOrganizationalUnitEmployee
            modelbuilder.Entity<OrganizationalUnit>()
                          .HasMany(p => p.OrganizationalUnitEmployees)
                          .WithRequired(x => x.OrganizationalUnit)
                          .HasForeignKey(fk => fk.IdOrganizationalUnit);

            // Relation 2: TblOrganizationalUnit -> TblCalendario
            modelbuilder.Entity<OrganizationalUnit>().HasMany(p => p.Calendars).WithRequired(x => x.OrganizationalUnit).HasForeignKey(fk => fk.IdOrganizationalUnit);
            #endregion References
        }

        /// <summary>
        /// Configure Organizational Unit Employee
        /// </summary>
        /// <param name="modelbuilder">Model Builder</param>
        private static void ConfigureOrganizationalUnitEmployee(DbModelBuilder modelbuilder)
        {
            // Composite key in the order IdOrganizationalUnit, IdEmployee. DbSet.Find must receive
            // the key values in this same order. The first part is also the required foreign key
            // from Relation 1, so each row belongs to an existing unit.
            modelbuilder.Entity<OrganizationalUnitEmployee>().Map(m => m.ToTable("OrganizationalUnitEmployees")).HasKey(k => new { k.IdOrganizationalUnit, k.IdEmployee });

            // Declared explicitly because it is both part of the key and the foreign key of a
            // required relationship.
            modelbuilder.Entity<OrganizationalUnitEmployee>().Property(p => p.IdOrganizationalUnit)
                        .HasColumnName("IdOrganizationalUnit").HasColumnType("int")
                        .IsRequired();

            // IdEmployee is stored in the column IdUser as a SQL uniqueidentifier.
            // DatabaseGeneratedOption.None means the database never supplies it, so the caller
            // must set the Guid before saving.
            modelbuilder.Entity<OrganizationalUnitEmployee>().Property(p => p.IdEmployee).HasColumnName("IdUser").HasColumnType("uniqueidentifier")
                        .IsRequired()
                        .HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);

            // Stored as a SQL bit, so the flag maps to true or false.
            modelbuilder.Entity<OrganizationalUnitEmployee>().Property(p => p.IsResponsible).HasColumnName("IsResponsible").HasColumnType("bit");
        }

        /// <summary>
        /// Configuration of Suppliers
        /// </summary>
        /// <param name="modelbuilder">Model Builder</param>
        private static void ConfigureSupplier(DbModelBuilder modelbuilder)
        {
            // The entity is Supplier but the table is Providers. Its columns below use the names
            // Id, Nombre, FilaActiva, FechaAlta and FechaBaja.
            modelbuilder.Entity<Supplier>().Map(m => m.ToTable("Providers")).HasKey(k => k.Id);
            #region Fields

            // The key is stored as decimal, not int like the other keys in this file.
            modelbuilder.Entity<Supplier>().Property(p => p.Id).HasColumnName("IdProveedor").HasColumnType("decimal");

            modelbuilder.Entity<Supplier>().Property(p => p.Name).HasColumnName("Nombre").HasColumnType("nvarchar").HasMaxLength(100);

            // ActiveRow is kept as a bit flag.
            modelbuilder.Entity<Supplier>().Property(p => p.ActiveRow).HasColumnName("FilaActiva").HasColumnType("bit");

            // OnDate and OffDate are date-only columns. Any time part is dropped on save.
            modelbuilder.Entity<Supplier>().Property(p => p.OnDate).HasColumnName("FechaAlta").HasColumnType("date");

            modelbuilder.Entity<Supplier>().Property(p => p.OffDate).HasColumnName("FechaBaja").HasColumnType("date");


            #endregion Fields
        }

        /// <summary>
        /// Configuration of Customers
        /// </summary>
        /// <param name="modelbuilder">Model Builder</param>
        private static void ConfigureCustomer(DbModelBuilder modelbuilder)
        {
            // Single-column key on Id, mapped below to the column ID.
            modelbuilder.Entity<Customer>().Map(m => m.ToTable("Customers")).HasKey(k => new { k.Id });

            #region Fields

            modelbuilder.Entity<Customer>().Property(p => p.Id).HasColumnName("ID").HasColumnType("int");

            modelbuilder.Entity<Customer>().Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(50);

            modelbuilder.Entity<Customer>().Property(p => p.ActiveRow).HasColumnName("IsActive").HasColumnType("bit");

            modelbuilder.Entity<Customer>().Property(p => p.CreationDate).HasColumnName("CreationDate").HasColumnType("date");

            // ERPCode is NOT NULL and carries the unique index IX_ERPCode as its only column at
            // order 1. The index exists only in a schema created by EF migrations or an
            // initializer. Once it exists, saving a second customer with the same code fails in
            // the database.
            modelbuilder.Entity<Customer>().Property(p => p.ErpCode).HasColumnName("ERPCode").HasColumnType("varchar").HasMaxLength(10).IsRequired()
                .HasColumnAnnotation(IndexAnnotation.AnnotationName, new IndexAnnotation(new IndexAttribute("IX_ERPCode", 1) { IsUnique = true }));

            // String columns below are nvarchar with fixed limits, for example 20 characters for
            // CIF, Phone and Fax.
            modelbuilder.Entity<Customer>().Property(p => p.CIF).HasColumnName("CIF").HasColumnType("nvarchar").HasMaxLength(20);

            modelbuilder.Entity<Customer>().Property(p => p.Address).HasColumnName("Address").HasColumnType("nvarchar").HasMaxLength(150);

            modelbuilder.Entity<Customer>().Property(p => p.Phone).HasColumnName("Phone").HasColumnType("nvarchar").HasMaxLength(20);

            modelbuilder.Entity<Customer>().Property(p => p.Logo).HasColumnName("Logo").HasColumnType("nvarchar").HasMaxLength(100);

            modelbuilder.Entity<Customer>().Property(p => p.Fax).HasColumnName("Fax").HasColumnType("nvarchar").HasMaxLength(20);

            modelbuilder.Entity<Customer>().Property(p => p.Email).HasColumnName("Email").HasColumnType("nvarchar").HasMaxLength(100);

            modelbuilder.Entity<Customer>().Property(p => p.Web).HasColumnName("Web").HasColumnType("nvarchar").HasMaxLength(100);

            // The Notes property maps to the column Comments as nvarchar(max), with no length
            // limit.
            modelbuilder.Entity<Customer>().Property(p => p.Notes).HasColumnName("Comments").HasColumnType("nvarchar").IsMaxLength();

            #endregion Fields
        }

        /// <summary>
        /// Configuration of Contacts
        /// </summary>
        /// <param name="modelbuilder">Model Builder</param>
        private static void ConfigureContacts(DbModelBuilder modelbuilder)
        {
            // Single-column key on Id, stored in the column IDContacto.
            modelbuilder.Entity<Contact>().Map(m => m.ToTable("Contacts")).HasKey(k => new { k.Id });

            #region Fields

            // Like Supplier, the key is a decimal column.
            modelbuilder.Entity<Contact>().Property(p => p.Id).HasColumnName("IDContacto").HasColumnType("decimal");

            modelbuilder.Entity<Contact>().Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(50);

            modelbuilder.Entity<Contact>().Property(p => p.Position).HasColumnName("Position").HasColumnType("nvarchar").HasMaxLength(50);

            // Phone and PhoneMobile map to the columns Phone1 and Phone2.
            modelbuilder.Entity<Contact>().Property(p => p.Phone).HasColumnName("Phone1").HasColumnType("nvarchar").HasMaxLength(20);

            modelbuilder.Entity<Contact>().Property(p => p.PhoneMobile).HasColumnName("Phone2").HasColumnType("nvarchar").HasMaxLength(20);

            modelbuilder.Entity<Contact>().Property(p => p.Email).HasColumnName("Email").HasColumnType("nvarchar").HasMaxLength(50);

            // IdExternalLocation is mapped only as a plain decimal column. No relationship is
            // configured for it here.
            modelbuilder.Entity<Contact>().Property(p => p.IdExternalLocation).HasColumnName("IdExternalLocation").HasColumnType("decimal");

            // Notes is nvarchar(max), with no length limit.
            modelbuilder.Entity<Contact>().Property(p => p.Notes).HasColumnName("Notes").HasColumnType("nvarchar").IsMaxLength();

            modelbuilder.Entity<Contact>().Property(p => p.ActiveRow).HasColumnName("ActiveRow").HasColumnType("bit");

            modelbuilder.Entity<Contact>().Property(p => p.CreationDate).HasColumnName("CreationDate").HasColumnType("date");

            // CreationDate and DeletionDate are date-only. Together with ActiveRow they record the
            // contact's lifetime without time of day.
            modelbuilder.Entity<Contact>().Property(p => p.DeletionDate).HasColumnName("DeletionDate").HasColumnType("date");

            #endregion Fields
        }
        #endregion Private Methods
    }
}
