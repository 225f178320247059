/*
 * Defines the Entity Framework 6 context that maps the work-tracking entities to SQL Server tables
 * and upgrades the schema automatically. Both constructors register a migration initializer, so
 * the database is migrated to the latest version the first time the context touches it.
 * OnModelCreating runs the per-entity Configure routines in sequence, and each of them fixes table
 * names, column names, SQL types, keys and relationships through the fluent API. Some
 * relationships are split across routines: the ProjectManager-to-Project link is declared from the
 * Project side, and its key types must match.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.ModelConfiguration.Conventions;
using Configuration = Elnetro.WorkTracker.DAL.DB.Migrations.Configuration;
using Elnetro.WorkTracker.Entities;
namespace Elnetro.WorkTracker.DAL.DB
{
    public partial class WorkTrackerContext : DbContext
    {
        /// <summary>
        /// Uses the connection string that Entity Framework finds by convention for this context
        /// type.
        /// </summary>
        public WorkTrackerContext()
        {
            // SetInitializer is global per context type, so every construction re-registers the
            // same initializer. On first database use it applies any pending migrations from the
            // Migrations Configuration before queries run.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<WorkTrackerContext, Configuration>());
        }

        /// <summary>
        /// Accepts either a connection-string name from configuration or a full connection string,
        /// and registers the same migration initializer as the default constructor.
        /// </summary>
        public WorkTrackerContext(string nameOrConnectionString) : base(nameOrConnectionString)
        {
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<WorkTrackerContext, Configuration>());
        }

        /// <summary>
        /// DB SETS
        /// </summary>
        public DbSet<Employee> Employees { get; set; }

        public DbSet<Location> Locations { get; set; }

        public DbSet<Template> Templates { get; set; }

        public DbSet<TemplateTask> TemplateTasks { get; set; }

        public DbSet<TemplateGroup> TemplateGroups { get; set; }

        /// <summary>
        /// The property name differs from the entity type: this set holds ProjectManager rows,
        /// which are stored in the ProjectManagers table.
        /// </summary>
        public DbSet<ProjectManager> EmployeeProjects { get; set; }

        public DbSet<Project> Projects { get; set; }

        public DbSet<ProjectGroup> ProjectGroups { get; set; }

        public DbSet<Task> Tasks { get; set; }

        public DbSet<Imputation> Imputations { get; set; }

        public DbSet<UserCalendar> UserCalendars { get; set; }

        public DbSet<Calendar> Calendars { get; set; }

        public DbSet<CalendarNonWorkingDays> CalendarNonWorkingDays { get; set; }

        public DbSet<CalendarTimeTableDay> CalendarTimeTableDays { get; set; }

        public DbSet<Holiday> Holidays { get; set; }

        public DbSet<Email> Emails { get; set; }

        public DbSet<ErpCode> ErpCodes { get; set; }

        public DbSet<Filter> Filters { get; set; }
        public DbSet<OrganizationalUnit> OrganizationalUnits { get; set; }

        public DbSet<OrganizationalUnitEmployee> OrganizationalUnitEmployees { get; set; }

        public DbSet<Supplier> Suppliers { get; set; }

        public DbSet<Customer> Customers { get; set; }

        public DbSet<Contact> Contacts { get; set; }

        /// <summary>
        /// Holds ExternalLocation entities under the name ResourceLocations; its table mapping is
        /// set by ConfigureExternalLocation.
        /// </summary>
        public DbSet<ExternalLocation> ResourceLocations { get; set; }

        public DbSet<WorkdayType> WorkdayTypes { get; set; }

        public DbSet<ClockingRecord> ClockingRecords { get; set; }

        public DbSet<DeviceLink> DeviceLinks { get; set; }

        /// <summary>
        /// Método para boilerplate de tipos genéricos dentro do contexto de fluência
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            //definition of model configurations
            ConfigureEmployee(modelBuilder);
            // Entity Framework builds the model once per context type and caches it, so these
            // calls run on first use rather than on every construction.
            ConfigureLocation(modelBuilder);
            ConfigureTemplate(modelBuilder);
            ConfigureTemplateTask(modelBuilder);
            ConfigureTemplateGroup(modelBuilder);
            ConfigureEmployeeProject(modelBuilder);
            ConfigureProject(modelBuilder);
            ConfigureProjectGroup(modelBuilder);
            ConfigureTask(modelBuilder);
            ConfigureImputation(modelBuilder);
            ConfigureUserCalendar(modelBuilder);
            ConfigureHoliday(modelBuilder);
            ConfigureEmail(modelBuilder);
            ConfigureErpCode(modelBuilder);
            ConfigureFilter(modelBuilder);
            ConfigureOrganizationalUnit(modelBuilder);
            ConfigureOrganizationalUnitEmployee(modelBuilder);
            ConfigureSupplier(modelBuilder);
            ConfigureContacts(modelBuilder);
            ConfigureCustomer(modelBuilder);
            ConfigureExternalLocation(modelBuilder);
            ConfigureAsset(modelBuilder);
            ConfigureAssetCategory(modelBuilder);
            ConfigureAssetAssignment(modelBuilder);
            ConfigureCalendar(modelBuilder);
            ConfigureCalendarNonWorkingDays(modelBuilder);
            ConfigureCalendarTimeTableDay(modelBuilder);
            ConfigureCalendarTimeTables(modelBuilder);
            ConfigureCalendarEmployee(modelBuilder);

            ConfigureWorkdayType(modelBuilder);
            ConfigureAccessLog(modelBuilder);
            ConfigureAspNetRole(modelBuilder);
            ConfigureRfidCard(modelBuilder);
            ConfigureDoorAccessLog(modelBuilder);
            ConfigureOffWork(modelBuilder);
            ConfigureClockingRecord(modelBuilder);
            ConfigureDeviceLink(modelBuilder);
            // Runs after all explicit mappings, so conventions apply only where the routines above
            // set nothing.
            base.OnModelCreating(modelBuilder);
        }

        private static void ConfigureLocation(DbModelBuilder modelbuilder)
        {
            var config = modelbuilder.Entity<Location>();
            // The Id property is renamed to LocationId in the database, so raw SQL must use the
            // column names set here, not the property names.
            config.Map(m => { m.ToTable("Locations"); }).HasKey(k => k.Id);
            config.Property(p => p.Id).HasColumnName("LocationId").HasColumnType("int");
            config.Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(70);
            // ntext has no length limit here, unlike the nvarchar columns, which are capped by
            // HasMaxLength.
            config.Property(p => p.Address).HasColumnName("Address").HasColumnType("ntext");
            config.Property(p => p.Phone).HasColumnName("Phone").HasColumnType("nvarchar").HasMaxLength(20);
        }

        private static void ConfigureTemplate(DbModelBuilder modelbuilder)
        {
            var config = modelbuilder.Entity<Template>();
            config.Map(m => { m.ToTable("Templates"); }).HasKey(k => k.Id);
            // The key is decimal, so TemplateTask and TemplateGroup declare their TemplateId
            // foreign keys as decimal to match.
            config.Property(p => p.Id).HasColumnName("TemplateId").HasColumnType("decimal");
            config.Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(70);
            config.Property(p => p.Date).HasColumnName("Date").HasColumnType("date");
            // DatabaseGeneratedOption.None means SQL Server never fills this GUID. The caller must
            // set it before saving, and IsRequired makes the column NOT NULL.
            config.Property(p => p.IdEmployee).HasColumnName("EmployeeId").HasColumnType("uniqueidentifier").IsRequired()
                .HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
        }

        private static void ConfigureTemplateTask(DbModelBuilder modelbuilder)
        {
            var config = modelbuilder.Entity<TemplateTask>();
            // The table name is TemplatesTasks, with a plural first part, which differs from the
            // DbSet name TemplateTasks.
            config.Map(m => { m.ToTable("TemplatesTasks"); }).HasKey(k => k.Id);
            config.Property(p => p.Id).HasColumnName("TemplateTaskId").HasColumnType("decimal");
            config.Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(250);
            config.Property(p => p.IdTemplate).HasColumnName("TemplateId").HasColumnType("decimal");
            // Each task must belong to a Template, linked through IdTemplate and listed in
            // Template.TemplateTasks. A task whose IdTemplate matches no template fails the
            // foreign key on save.
            config.HasRequired(e1 => e1.Template).WithMany(e2 => e2.TemplateTasks).HasForeignKey(frk => frk.IdTemplate);
        }

        private static void ConfigureTemplateGroup(DbModelBuilder modelbuilder)
        {
            var config = modelbuilder.Entity<TemplateGroup>();
            config.Map(m => { m.ToTable("TemplatesGroups"); }).HasKey(k => k.Id);
            config.Property(p => p.Id).HasColumnName("TemplateGroupId").HasColumnType("decimal");
            config.Property(p => p.IdTemplate).HasColumnName("TemplateId").HasColumnType("decimal");
            config.Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(50);
            config.Property(p => p.Description).HasColumnName("Description").HasColumnType("nvarchar")
                .HasMaxLength(250);
            config.HasRequired(e1 => e1.Template).WithMany(e2 => e2.TemplateGroups)
                .HasForeignKey(frk => frk.IdTemplate);
            // Many-to-many between groups and employees through the join table
            // TemplatesGroupsEmployees. The left key is this group's Id and the right key is the
            // employee's Id, and neither side exposes a join entity.
            config.HasMany(e1 => e1.Employees).WithMany(e2 => e2.TemplateGroups).Map(m =>
            {
                m.MapLeftKey("TemplateGroupId");
                m.MapRightKey("EmployeeId");
                m.ToTable("TemplatesGroupsEmployees");
            });
        }

        private static void ConfigureEmployeeProject(DbModelBuilder modelbuilder)
        {
            var config = modelbuilder.Entity<ProjectManager>();
            config.Map(m => { m.ToTable("ProjectManagers"); }).HasKey(k => k.Id);
            config.Property(p => p.Id).HasColumnName("ProjectManagerId").HasColumnType("decimal");
            // An int, matching Project's int key. The required relationship that uses this column
            // is declared in ConfigureProject.
            config.Property(p => p.IdProject).HasColumnName("ProjectId").HasColumnType("int");
            config.Property(p => p.IdEmployee).HasColumnName("EmployeeId").HasColumnType("uniqueidentifier")
                .IsRequired().HasDatabaseGeneratedOption(DatabaseGeneratedOption.None);
            // The property IsResp maps to the column IsResponsible, and IsMaxResp maps to
            // IsMaxResponsible.
            config.Property(p => p.IsResp).HasColumnName("IsResponsible").HasColumnType("bit");
            config.Property(p => p.IsMaxResp).HasColumnName("IsMaxResponsible").HasColumnType("bit");
        }

        private static void ConfigureProject(DbModelBuilder modelbuilder)
        {
            var config = modelbuilder.Entity<Project>();
            config.Map(m => { m.ToTable("Projects"); }).HasKey(k => k.Id);
            // Unlike the other entities, the key column is named IdProject rather than ProjectId.
            config.Property(p => p.Id).HasColumnName("IdProject").HasColumnType("int");
            config.Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(100);
            config.Property(p => p.IdCustomer).HasColumnName("IdCustomer").HasColumnType("int");
            config.Property(p => p.ActiveRow).HasColumnName("RecordIsActive").HasColumnType("bit");

            // The Record* columns (RecordIsActive, RecordCreation, RecordEnd) track the row's own
            // lifecycle and are separate from the project dates below.
            config.Property(p => p.CreationDate).HasColumnName("RecordCreation").HasColumnType("date");

            // The property EndDate maps to the column RecordEnd, while FinnishDate maps to the
            // column EndDate. The same name therefore means different values in C# and in SQL.
            config.Property(p => p.EndDate).HasColumnName("RecordEnd").HasColumnType("date");
            config.Property(p => p.StartDate).HasColumnName("StartDate").HasColumnType("date");
            config.Property(p => p.FinnishDate).HasColumnName("EndDate").HasColumnType("date");
            config.Property(p => p.CloseDate).HasColumnName("CloseDate").HasColumnType("date");
            // ERPCode is required, holds up to 10 non-Unicode characters, and has a unique index
            // IX_ERPCode that migrations create. Saving a second project with the same code is
            // rejected by the database.
            config.Property(p => p.ERPCode).HasColumnName("ERPCode").HasColumnType("varchar")
                .HasMaxLength(10).HasColumnAnnotation("Index",
                    new IndexAnnotation(new IndexAttribute("IX_ERPCode", 1) {IsUnique = true})).IsRequired();
            config.Property(p => p.Budget).HasColumnName("Budget").HasColumnType("float");
            config.Property(p => p.EstimatedHours).HasColumnName("EstimatedHours").HasColumnType("float");
            // Each project must have a Customer, linked through IdCustomer and listed in
            // Customer.Projects.
            config.HasRequired(p => p.Customer).WithMany(e => e.Projects).HasForeignKey(frk => frk.IdCustomer);
            // Declares the ProjectManager side of the link: each ProjectManager requires a Project
            // through IdProject, and Project.ProjectManagers lists them.
            config.HasMany(p => p.ProjectManagers).WithRequired(e => e.Project).HasForeignKey(frk => frk.IdProject);
            config.Property(p => p.Name).HasColumnName("Name").HasColumnType("nvarchar").HasMaxLength(100);
            // No column name is set, so the column keeps the property name Description and is
            // stored as unlimited ntext.
            config.Property(p => p.Description).HasColumnType("ntext");
        }
    }
}
