/*
 * Maps four entity types to their SQL Server tables with the Entity Framework fluent API: calendar
 * time tables, each calendar's non-working days, the per-weekday hours of a time table, and
 * employee holiday requests. Each private static method takes the shared DbModelBuilder and sets
 * one entity's table name, key, column names and types, and relationships. The settings only take
 * effect if the method runs while the model is being built, before the context is first used. Time
 * tables hang off a calendar, days hang off a time table, and a time table can hang off another
 * time table as an exception.
 */
using Elnetro.WorkTracker.Entities;
using System.Data.Entity;

namespace Elnetro.WorkTracker.DAL.DB
{
    /// <summary>
    /// DB prop
    /// </summary>
    public partial class WorkTrackerContext : DbContext
    {
        #region "CONFIGURATION"

        /// <summary>
        /// DAL Configuracion del contexto DB
        /// <param name="modelbuilder"></param>
        /// </summary>
        private static void ConfigureCalendarTimeTables(DbModelBuilder modelbuilder)
        {
            // Mapea la tabla
            modelbuilder.Entity<CalendarTimeTable>().Map(m =>
            {
                // Rows of this entity are read from and written to the CalendarTimeTables table.
                m.ToTable("CalendarTimeTables");
            });
            // The anonymous type holds only Id, so this is a single-column key, not a composite
            // one.
            modelbuilder.Entity<CalendarTimeTable>()
                .HasKey(key => new { key.Id });

            // Properties
            modelbuilder.Entity<CalendarTimeTable>().Property(p => p.Id)
                .HasColumnType("int")
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);

            // The required Calendar relationship set at the end of this method makes this a
            // foreign key to the calendar.
            modelbuilder.Entity<CalendarTimeTable>().Property(p => p.CalendarId)
                .HasColumnType("int");

            // The day and month bounds are stored as tinyint, so each column holds 0 to 255.
            modelbuilder.Entity<CalendarTimeTable>().Property(p => p.InitDay)
                .HasColumnName("InitDay")
                .HasColumnType("tinyint");

            modelbuilder.Entity<CalendarTimeTable>().Property(p => p.InitMonth)
                .HasColumnName("InitMonth")
                .HasColumnType("tinyint");

            modelbuilder.Entity<CalendarTimeTable>().Property(p => p.EndDay)
                .HasColumnName("EndDay")
                .HasColumnType("tinyint");

            modelbuilder.Entity<CalendarTimeTable>().Property(p => p.EndMonth)
                .HasColumnName("EndMonth")
                .HasColumnType("tinyint");

            // Foreign key of the optional self-reference set up below; a time table with no parent
            // leaves it empty, and one that has a parent appears in that parent's Exceptions
            // collection.
            modelbuilder.Entity<CalendarTimeTable>().Property(p => p.ExceptionOverId)
                .HasColumnName("ExceptionOverId")
                .HasColumnType("int");

            // Stored as text of at most 256 characters.
            modelbuilder.Entity<CalendarTimeTable>().Property(p => p.Label)
                .HasColumnName("Label")
                .HasMaxLength(256);

            // Relaciones
            modelbuilder.Entity<CalendarTimeTable>()
                .HasOptional(t => t.Parent)
                .WithMany(t => t.Exceptions)
                .HasForeignKey(k => k.ExceptionOverId);


            // Cascade delete is not set explicitly here, unlike for the non-working days and
            // time-table days, so EF's conventions decide what happens to time tables when their
            // calendar is deleted.
            modelbuilder.Entity<CalendarTimeTable>()
                .HasRequired(t => t.Calendar)
                .WithMany(c => c.CalendarTimeTables)
                .HasForeignKey(k => k.CalendarId);
        }

        /// <summary>
        /// Maps the CalendarNonWorkingDays entity in the same way, with day and month as tinyint
        /// and a required calendar.
        /// </summary>
        private static void ConfigureCalendarNonWorkingDays(DbModelBuilder modelbuilder)
        {
            // Mapea la tabla
            modelbuilder.Entity<CalendarNonWorkingDays>().Map(m =>
            {
                m.ToTable("CalendarNonWorkingDays");
            });
            modelbuilder.Entity<CalendarNonWorkingDays>().HasKey(key => new { key.Id });

            // Propiedades
            modelbuilder.Entity<CalendarNonWorkingDays>().Property(p => p.Id)
                .HasColumnType("int")
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);

            // Foreign key to the owning calendar, as set up by the relationship at the end of this
            // method.
            modelbuilder.Entity<CalendarNonWorkingDays>().Property(p => p.CalendarId)
                .HasColumnType("int");

            modelbuilder.Entity<CalendarNonWorkingDays>().Property(p => p.Day)
                .HasColumnName("Day")
                .HasColumnType("tinyint");

            modelbuilder.Entity<CalendarNonWorkingDays>().Property(p => p.Month)
                .HasColumnName("Month")
                .HasColumnType("tinyint");

            // The name is limited to 256 characters.
            modelbuilder.Entity<CalendarNonWorkingDays>().Property(p => p.Name)
                .HasColumnName("Name")
                .HasMaxLength(256);

            // Type
            modelbuilder.Entity<CalendarNonWorkingDays>().Property(p => p.Type)
                .HasColumnName("Type")
                .HasColumnType("int");

            // Relaciones
            modelbuilder.Entity<CalendarNonWorkingDays>()
                .HasRequired(c => c.Calendar)
                .WithMany(d => d.CalendarNonWorkingDays)
                .HasForeignKey(c => c.CalendarId)
                .WillCascadeOnDelete(true);

        }

        /// <summary>
        /// Maps each day of a time table, with up to two time spans per day.
        /// </summary>
        private static void ConfigureCalendarTimeTableDay(DbModelBuilder modelbuilder)
        {
            modelbuilder.Entity<CalendarTimeTableDay>().Map(m =>
            {
                // This table name is singular, unlike the other calendar tables, and queries
                // written by hand must use it as given.
                m.ToTable("CalendarTimeTableDay");
            });

            modelbuilder.Entity<CalendarTimeTableDay>()
                .HasKey(key => new { key.Id });

            // Properties
            modelbuilder.Entity<CalendarTimeTableDay>().Property(p => p.Id)
                .HasColumnType("int")
                .HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);

            // Foreign key to the owning CalendarTimeTable, tied to it by the relationship below.
            modelbuilder.Entity<CalendarTimeTableDay>().Property(p => p.TimeTableId)
                .HasColumnType("int");

            // Day of Week as 'int'
            modelbuilder.Entity<CalendarTimeTableDay>().Property(p => p.DayOfWeek)
                .HasColumnName("DayOfWeek")
                .HasColumnType("int");

            // The four columns use the SQL time type and form two start/end pairs, so one day can
            // hold two spans, for example 09:00 to 14:00 and 15:00 to 18:00.
            modelbuilder.Entity<CalendarTimeTableDay>()
                .Property(p => p.InitTime1)
                .HasColumnName("InitTime1")
                .HasColumnType("time");

            modelbuilder.Entity<CalendarTimeTableDay>().Property(p => p.EndTime1)
                .HasColumnName("EndTime1")
                .HasColumnType("time");

            modelbuilder.Entity<CalendarTimeTableDay>().Property(p => p.InitTime2)
                .HasColumnName("InitTime2")
                .HasColumnType("time");

            modelbuilder.Entity<CalendarTimeTableDay>().Property(p => p.EndTime2)
                .HasColumnName("EndTime2")
                .HasColumnType("time");

            // Relaciones
            modelbuilder.Entity<CalendarTimeTableDay>()
                .HasRequired(t => t.TimeTable)
                .WithMany(t => t.TimeTableDays)
                .HasForeignKey(k => k.TimeTableId)
                .WillCascadeOnDelete(true);
        }

        /// <summary>
        /// Maps the Holiday entity; the builder is held in a local so that each call below
        /// configures the same entity.
        /// </summary>
        private static void ConfigureHoliday(DbModelBuilder modelbuilder)
        {
            // Asigna el nombre de la tabla al modelo
            var entity = modelbuilder.Entity<Holiday>();
            entity.Map(m =>
            {
                m.ToTable("Holidays");
            });
            entity.HasKey(key => new { key.Id });

            // Properties
            entity.Property(p => p.Id)
                .HasColumnName("Id")
                .HasColumnType("decimal")
                .HasDatabaseGeneratedOption(
                    System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);

            // The property IdEmployee is stored in the EmployeeId column; with None the database
            // generates nothing, so the code must set the GUID before saving.
            entity.Property(p => p.IdEmployee)
                .HasColumnName("EmployeeId")
                .HasColumnType("uniqueidentifier")
                .IsRequired()
                .HasDatabaseGeneratedOption(
                    System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None
                );

            // The property IdManager is stored in the ResponsibleId column, and like the employee
            // id it must be set by the code.
            entity.Property(p => p.IdManager)
                .HasColumnName("ResponsibleId")
                .HasColumnType("uniqueidentifier")
                .IsRequired()
                .HasDatabaseGeneratedOption(
                    System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None
                );

            entity.Property(p => p.StartDate)
                .HasColumnName("StartDate")
                .HasColumnType("date");

            // The column name keeps the FinnishDate spelling, so it must match the database
            // exactly.
            entity.Property(p => p.FinnishDate)
                .HasColumnName("FinnishDate")
                .HasColumnType("date");

            // The property State is stored in a column named Status.
            entity.Property(p => p.State)
                .HasColumnName("Status")
                .HasColumnType("decimal");

            // Nullable date column, so a holiday can be saved without a resolution date.
            entity.Property(p => p.ResolutionDate)
                .HasColumnName("ResolutionDate")
                .HasColumnType("date")
                .IsOptional();

            // The property EmployerRemarks is stored in the EmployeeRemarks column, up to 400
            // characters.
            entity.Property(p => p.EmployerRemarks)
                .HasColumnName("EmployeeRemarks")
                .HasColumnType("nvarchar")
                .HasMaxLength(400);

            entity.Property(p => p.ResponsibleRemarks)
                .HasColumnName("ResponsibleRemarks")
                .HasColumnType("nvarchar")
                .HasMaxLength(400);

            // The property ActivatedRow is stored in the ActiveRow column as a bit.
            entity.Property(p => p.ActivatedRow)
                .HasColumnName("ActiveRow")
                .HasColumnType("bit");

            entity.Property(p => p.AdmissionDate)
                .HasColumnName("AdmissionDate")
                .HasColumnType("date");

            // Like the resolution date, this date may be null.
            entity.Property(p => p.FireDate)
                .HasColumnName("FireDate")
                .HasColumnType("date")
                .IsOptional();

            // No column type is given, so EF derives it from the property's CLR type.
            entity.Property(p => p.DoAction)
                .HasColumnName("DoAction")
                .HasDatabaseGeneratedOption(
                    System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None
                );
            entity.Property(p => p.ActivityYear)
              .HasColumnName("ActivityYear")
              .HasColumnType("decimal");

            // Cascade is off for both the employee and the manager relationship, so an employee or
            // manager who still has holiday rows cannot be deleted until those rows are removed or
            // reassigned.
            entity.HasRequired(h => h.Employee)
                .WithMany(p => p.RequestedHolidays)
                .HasForeignKey(p => p.IdEmployee)
                .WillCascadeOnDelete(false);

            entity.HasRequired(h => h.Manager)
                .WithMany(p => p.ManagedHolidays)
                .HasForeignKey(p => p.IdManager)
                .WillCascadeOnDelete(false);
        }


        #endregion "CONFIGURATION"
    }
}
