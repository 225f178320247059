/*
 * Configures the Entity Framework code-first mapping for three entity types: OffWork,
 * ClockingRecord and DeviceLink. Each static method takes the shared DbModelBuilder, binds one
 * entity to a named table, sets its key, and sets per-column rules. The methods only take effect
 * when they are invoked on the builder while the model is being created.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.ComponentModel.DataAnnotations.Schema;
using Elnetro.WorkTracker.Entities;



namespace Elnetro.WorkTracker.DAL.DB
{
    public partial class WorkTrackerContext : DbContext
    {
        private static void ConfigureOffWork(DbModelBuilder modelbuilder)
        {

            // Entity<OffWork>() registers the type with the model and returns the configuration
            // object that every later call in this method refines.
            EntityTypeConfiguration<OffWork> entityTypeConfiguration = modelbuilder.Entity<OffWork>();

            // The explicit table name replaces the name Entity Framework would derive by
            // convention.
            entityTypeConfiguration.Map(m =>
            {
                m.ToTable("OffWorks");
            });

            entityTypeConfiguration.HasKey(k => k.Id);

            entityTypeConfiguration.Property(p => p.Id)
                .HasColumnName("Id")
                .HasColumnType("int");


            entityTypeConfiguration.Property(p => p.IdOffWorkType)
                .HasColumnName("IdOffWorkType")
                .HasColumnType("int");

            entityTypeConfiguration.Property(p => p.Description)
                .HasColumnName("Description")
                .HasColumnType("nvarchar");


            // The uniqueidentifier column type must match the Employee key, because the
            // relationship below uses this property as its foreign key.
            entityTypeConfiguration.Property(p => p.IdEmployee)
                .HasColumnName("IdEmployee")
                .HasColumnType("uniqueidentifier");

            entityTypeConfiguration.Property(p => p.StartDate)
                .HasColumnName("StartDate")
                .HasColumnType("date");

            entityTypeConfiguration.Property(p => p.EndDate)
                .HasColumnName("EndDate")
                .HasColumnType("date");

            entityTypeConfiguration.Property(p => p.DaysExpected)
               .HasColumnName("DaysExpected")
               .HasColumnType("int");

            // HasRequired makes the foreign key non-nullable, so every OffWork needs an Employee,
            // and Employee.OffWorks collects them. By EF6 convention, a required one-to-many
            // relationship also turns on cascade delete.
            entityTypeConfiguration.HasRequired(p => p.Employee)
                .WithMany(x => x.OffWorks)
                .HasForeignKey(f => f.IdEmployee);    


        }


        private static void ConfigureClockingRecord(DbModelBuilder modelbuilder)
        {
            EntityTypeConfiguration<ClockingRecord> entityTypeConfiguration = modelbuilder.Entity<ClockingRecord>();

            entityTypeConfiguration.Map(m =>
            {
                m.ToTable("ClockingRecords");
            });


            entityTypeConfiguration.HasKey(k => k.Id);

            // Identity means the database assigns Id on insert, and Entity Framework reads the
            // value back after SaveChanges.
            entityTypeConfiguration.Property(p => p.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            // This becomes a NOT NULL column limited to 100 characters, and Entity Framework
            // validation rejects longer or null values before saving.
            entityTypeConfiguration.Property(p => p.UserId)
                .IsRequired()
                .HasMaxLength(100);

            entityTypeConfiguration.Property(p => p.CheckIn)
                .IsRequired();

            // The optional properties map to nullable columns, so a record can be saved with only
            // CheckIn set.
            entityTypeConfiguration.Property(p => p.CheckOut)
                .IsOptional();

            entityTypeConfiguration.Property(p => p.CheckOutDateTime)
                .IsOptional();

            entityTypeConfiguration.Property(p => p.ElapsedTime)
                .IsOptional();


        }

        private static void ConfigureDeviceLink(DbModelBuilder modelbuilder)
        {
            EntityTypeConfiguration<DeviceLink> entityTypeConfiguration = modelbuilder.Entity<DeviceLink>();

            entityTypeConfiguration.Map(m =>
            {
                m.ToTable("DeviceLinks");
            });


            entityTypeConfiguration.HasKey(k => k.Id);

            // As with ClockingRecord, the database generates Id.
            entityTypeConfiguration.Property(p => p.Id).HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity);

            entityTypeConfiguration.Property(p => p.UserId)
                .IsRequired();

            entityTypeConfiguration.Property(p => p.Key)
                .IsRequired();

            entityTypeConfiguration.Property(p => p.LinkDate)
                .IsRequired();

            // Only UnlinkDate and the machine details may be null; UserId, Key and LinkDate are
            // required on every row.
            entityTypeConfiguration.Property(p => p.UnlinkDate)
                .IsOptional();

            entityTypeConfiguration.Property(p => p.MachineIP)
                .IsOptional();

            entityTypeConfiguration.Property(p => p.MachineName)
                .IsOptional();


        }
    }
}
