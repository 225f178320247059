/*
 * Each static method registers Entity Framework 6 Code First mappings for one entity on the
 * DbModelBuilder it is given. The mappings cover table name, key, column names, SQL types and
 * lengths, and, for some entities, the foreign-key relationships to Employee, Asset, AssetCategory
 * or RfidCard. Every call to Entity<T>() returns the configuration for the same type, so settings
 * made in separate statements add up. All of them must be applied before the model is built,
 * because Code First reads the builder only once when it creates the model.
 */
using Elnetro.WorkTracker.Entities;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;


namespace   Elnetro.WorkTracker.DAL.DB
{
    public partial class WorkTrackerContext : DbContext
    {
        static void ConfigureExternalLocation(DbModelBuilder modelbuilder)
        {
            // The explicit HasKey makes IdLocation the key, replacing the Code First convention
            // that would pick the property named Id, which is mapped below as an ordinary decimal
            // column.
            modelbuilder.Entity<ExternalLocation>().Map(m =>
            {
                m.ToTable("ExternalLocations");
            })
            .HasKey(k => k.IdLocation);

            modelbuilder.Entity<ExternalLocation>().Property(p => p.IdLocation)
                .HasColumnName("IDLocation")
                .HasColumnType("decimal");

            modelbuilder.Entity<ExternalLocation>().Property(p => p.Id)
                .HasColumnName("ID")
                .HasColumnType("decimal");

            // With HasMaxLength the column becomes nvarchar(50), and EF validation rejects a
            // longer Name at SaveChanges before any SQL is sent.
            modelbuilder.Entity<ExternalLocation>().Property(p => p.Name)
                .HasColumnName("Name")
                .HasColumnType("nvarchar")
                .HasMaxLength(50);

            modelbuilder.Entity<ExternalLocation>().Property(p => p.Address)
                .HasColumnName("Address")
                .HasColumnType("nvarchar")
                .HasMaxLength(100);

            modelbuilder.Entity<ExternalLocation>().Property(p => p.Phone)
                .HasColumnName("Phone")
                .HasColumnType("nvarchar")
                .HasMaxLength(20);

            modelbuilder.Entity<ExternalLocation>().Property(p => p.Fax)
                .HasColumnName("Fax")
                .HasColumnType("nvarchar")
                .HasMaxLength(20);

            // Latitude and Longitude are stored as text, so this mapping checks nothing about
            // their numeric range or format.
            modelbuilder.Entity<ExternalLocation>().Property(p => p.Latitude)
                .HasColumnName("Latitude")
                .HasColumnType("nvarchar")
                .HasMaxLength(50);

            modelbuilder.Entity<ExternalLocation>().Property(p => p.Longitude)
                .HasColumnName("Longitude")
                .HasColumnType("nvarchar")
                .HasMaxLength(50);

            // IsMaxLength gives nvarchar(max), so Notes has no length limit and no length
            // validation.
            modelbuilder.Entity<ExternalLocation>().Property(p => p.Notes)
                .HasColumnName("Notes")
                .HasColumnType("nvarchar")
                .IsMaxLength();

            modelbuilder.Entity<ExternalLocation>().Property(p => p.ActiveRow)
                .HasColumnName("ActiveRow")
                .HasColumnType("bit");

            // The SQL date type keeps only the day, so a CreationDate of 14:30 on some day is read
            // back as midnight of that day.
            modelbuilder.Entity<ExternalLocation>().Property(p => p.CreationDate)
                .HasColumnName("CreationDate")
                .HasColumnType("date");

            modelbuilder.Entity<ExternalLocation>().Property(p => p.DeletionDate)
                .HasColumnName("DeletionDate")
                .HasColumnType("date");
        }

        static void ConfigureAsset(DbModelBuilder modelbuilder)
        {
            modelbuilder.Entity<Asset>().Map(x =>
            {
                x.ToTable("Assets");

            })
            .HasKey(x => x.IdAsset);

            // As an identity column, the database assigns IdAsset on insert, and EF reads the
            // generated value back into the entity after SaveChanges.
            modelbuilder.Entity<Asset>().Property(x => x.IdAsset).HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            // IsRequired makes Name NOT NULL and makes EF validation fail for a null Name, while
            // Reference below may stay null.
            modelbuilder.Entity<Asset>().Property(x => x.Name).IsRequired().HasMaxLength(100);
            modelbuilder.Entity<Asset>().Property(x => x.Reference).HasMaxLength(50);
            // SQL datetime starts at year 1753, so a non-null AcquisitionDate left at
            // DateTime.MinValue cannot be stored in this column.
            modelbuilder.Entity<Asset>().Property(x => x.AcquisitionDate).HasColumnType("datetime");
        }

        static void ConfigureAssetCategory(DbModelBuilder modelbuilder)
        {
            modelbuilder.Entity<AssetCategory>().Map(x =>
            {
                x.ToTable("AssetCategories");

            })
            .HasKey(x => x.IdCategory);

            modelbuilder.Entity<AssetCategory>().Property(x => x.IdCategory).HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            modelbuilder.Entity<AssetCategory>().Property(x => x.Name).IsRequired().HasMaxLength(50);

            // WithOptional makes Asset.IdCategory a nullable foreign key, so an asset may exist
            // with no category.
            modelbuilder.Entity<AssetCategory>()
                .HasMany(x => x.Assets)
                .WithOptional(o => o.AssetCategory)
                .HasForeignKey(f => f.IdCategory);
        }

        static void ConfigureAssetAssignment(DbModelBuilder modelbuilder)
        {
            var assetAssignment = modelbuilder.Entity<AssetAssignment>().Map(x =>
            {
                x.ToTable("AssetAssignments");

            });

            // The composite key lets one employee hold the same asset several times, but only with
            // different StartDate values. A second row with the same asset, employee and StartDate
            // is a duplicate key.
            assetAssignment.HasKey(x => new { x.IdAsset, x.IdEmployee, x.StartDate });

            assetAssignment.Property(x => x.Annotations).HasMaxLength(250);

            // Both relationships are required, so every assignment must point to an existing
            // Employee and an existing Asset.
            modelbuilder.Entity<AssetAssignment>()
            .HasRequired(x => x.Employee)
            .WithMany(x => x.AssetAssignments)
            .HasForeignKey(x => x.IdEmployee);

            modelbuilder.Entity<AssetAssignment>()
                .HasRequired(x => x.Asset)
                .WithMany(x => x.AssetAssignments)
                .HasForeignKey(x => x.IdAsset);
        }

        static void ConfigureWorkdayType(DbModelBuilder modelbuilder)
        {
            modelbuilder.Entity<WorkdayType>().Map(x =>
            {
                x.ToTable("WorkdayTypes");
            })
           .HasKey(k => k.Id);
            // Name and Description below get nvarchar with no length, which Code First maps to
            // nvarchar(max).
            modelbuilder.Entity<WorkdayType>().Property(p => p.Id)
                .HasColumnName("Id")
                .HasColumnType("decimal");

            modelbuilder.Entity<WorkdayType>().Property(p => p.Name)
                .HasColumnName("Name")
                .HasColumnType("nvarchar");            

            modelbuilder.Entity<WorkdayType>().Property(p => p.Description)
                .HasColumnName("Description")
                .HasColumnType("nvarchar");

            modelbuilder.Entity<WorkdayType>().Property(p => p.YearlyProductiveHours)
                .HasColumnName("YearlyProductiveHours")
                .HasColumnType("int");
        }

        /// <summary>
        /// The configuration object is fetched once and reused, which is equivalent to calling
        /// Entity&lt;AccessLog&gt;() for every statement.
        /// </summary>
        static void ConfigureAccessLog(DbModelBuilder modelbuilder)
        {
            var entityTypeConfiguration = modelbuilder.Entity<AccessLog>();
            //Table
            entityTypeConfiguration
                .Map(x =>
                {
                    x.ToTable("AccessLog");
                })
               .HasKey(k => k.Id);
            //Columns
            entityTypeConfiguration.Property(p => p.Id)
                .HasColumnName("Id")
                .HasColumnType("int")
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity)
                .IsRequired();

            entityTypeConfiguration.Property(p => p.IdRole)
                .HasColumnType("nvarchar");

            entityTypeConfiguration.Property(p => p.LogInDateTime)
                .HasColumnType("datetime");

            entityTypeConfiguration.Property(p => p.LogOutDateTime)
                .HasColumnType("datetime");

            // A foreign key must match the key type of its principal, so the Employee key that
            // IdEmployee points to is a uniqueidentifier column.
            entityTypeConfiguration.Property(p => p.IdEmployee)
                .HasColumnType("uniqueidentifier");

            // Browser, System and IpAddress are listed without settings, so their column types and
            // lengths follow the string conventions.
            entityTypeConfiguration.Property(p => p.Browser);

            entityTypeConfiguration.Property(p => p.System);

            entityTypeConfiguration.Property(p => p.IpAddress);
            //Relations
            entityTypeConfiguration.HasRequired(p => p.Employee)
                .WithMany(x => x.AccessLogs)
                .HasForeignKey(fk => fk.IdEmployee);
        }

        static void ConfigureRfidCard(DbModelBuilder modelbuilder)
        {
            var entityTypeConfiguration = modelbuilder.Entity<RfidCard>();
            //Table
            entityTypeConfiguration
                .Map(x =>
                {
                    x.ToTable("RfidCards");
                })
               .HasKey(k => k.Id);
            //Columns
            entityTypeConfiguration.Property(p => p.Id)
                .HasColumnType("int")
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity)
                .IsRequired();

            entityTypeConfiguration.Property(p => p.Name)
                .HasColumnType("nvarchar");

            entityTypeConfiguration.Property(p => p.TagIdentifier)
                .HasColumnType("nvarchar");

            entityTypeConfiguration.Property(p => p.CreationDate)
                .HasColumnType("datetime");

            entityTypeConfiguration.Property(p => p.DisabledDate)
                .HasColumnType("datetime");

            // Unlike CreationDate and DisabledDate, ChangeDate uses datetime2, which holds the
            // full .NET DateTime range and precision.
            entityTypeConfiguration.Property(p => p.ChangeDate)
                .HasColumnType("datetime2");

            entityTypeConfiguration.Property(p => p.IdEmployee)
                .HasColumnType("uniqueidentifier");
            //Relations
            entityTypeConfiguration.HasRequired(p => p.Employee)
                .WithMany(x => x.RfidCards)
                .HasForeignKey(fk => fk.IdEmployee);
        }

        static void ConfigureDoorAccessLog(DbModelBuilder modelbuilder)
        {
            // No table or key is configured here, so the table name and primary key of
            // DoorAccessLog come from Code First conventions rather than from this method.
            var entityTypeConfiguration = modelbuilder.Entity<DoorAccessLog>();
            //Columns
            entityTypeConfiguration.Property(p => p.Id)
                .HasColumnType("int")
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity)
                .IsRequired();

            entityTypeConfiguration.Property(p => p.Date)
                .HasColumnType("datetime2");

            entityTypeConfiguration.Property(p => p.AttemptState)
                .HasColumnType("int");

            // The card value is kept in its own column, so a row still holds it when IdRfidCard is
            // null.
            entityTypeConfiguration.Property(p => p.RfidCardHex)
                .HasColumnType("nvarchar");
           
            // IsOptional makes the IdRfidCard column nullable, which the optional relationship
            // below needs, so a door access attempt can be logged with no linked card.
            entityTypeConfiguration.Property(p => p.IdRfidCard)
                .IsOptional();

            //Relations
            entityTypeConfiguration.HasOptional(p => p.RfidCard)
                .WithMany(x => x.DoorAccessLogs)
                .HasForeignKey(fk => fk.IdRfidCard);
        }
    }
}
