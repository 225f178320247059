/*
 * Maps the Entity Framework 6 model for project groups, tasks, time imputations, roles, user
 * calendars and calendars to their database tables, using DbModelBuilder's fluent API. Each
 * private static method gets the same builder and sets one entity's table, key, column names and
 * types, and then its relationships. No method depends on another's result, so they can be called
 * in any order. They only take effect if they run while the model is being built, because EF6
 * freezes the mapping once the model is created.
 */
using Elnetro.WorkTracker.Entities;
using System;
using System.Data.Entity;

namespace Elnetro.WorkTracker.DAL.DB
{
    /// <summary>
    /// Class Context Base de datos company works
    /// </summary>
    public partial class WorkTrackerContext : DbContext
    {

        #region Configuration

        /// <summary>
        /// Configuration class Project Group 
        /// </summary>
        private static void ConfigureProjectGroup(DbModelBuilder modelbuilder)
        {
            #region " Main configuration "

            //Specify database table name, primary keys and composite primary keys and specify the Properties
            modelbuilder.Entity<ProjectGroup>()
                .Map(m => m.ToTable("ProjectGroups"))
                .HasKey(key => key.Id);

            #endregion " Main configuration "

            #region " Columns Mapping "

            // ProjectGroup -- columnName & type
            modelbuilder.Entity<ProjectGroup>().Property(p => p.Id).HasColumnName("ProjectGroupId").HasColumnType("int");
            // IdProject maps to the ProjectId column, and the Project relationship below uses it
            // as its foreign key, so the two must keep the same property.
            modelbuilder.Entity<ProjectGroup>().Property(p => p.IdProject).HasColumnName("ProjectId").HasColumnType("int");
            modelbuilder.Entity<ProjectGroup>().Property(p => p.Name).HasColumnName("Name");
            modelbuilder.Entity<ProjectGroup>().Property(p => p.Description).HasColumnName("Description");

            #endregion " Columns Mapping "

            #region " Relations "

            // The relationship is required, so every ProjectGroup row must have a non-null
            // ProjectId that points to an existing project.
            modelbuilder.Entity<ProjectGroup>()
                .HasRequired(e1 => e1.Project)
                .WithMany(e2 => e2.ProjectGroups)
                .HasForeignKey(frk => frk.IdProject);

            // The many-to-many link to employees has no entity class of its own; EF reads and
            // writes the ProjectGroupEmployees join table directly when the Employees or
            // ProjectGroups collections change.
            modelbuilder.Entity<ProjectGroup>()
                .HasMany(e1 => e1.Employees)
                .WithMany(e2 => e2.ProjectGroups)
                .Map(m => {
                    // The left key belongs to the entity that HasMany is called on, so GroupId
                    // holds ProjectGroup.Id and EmployeeId holds the employee's key.
                    m.MapLeftKey("GroupId");
                    m.MapRightKey("EmployeeId");
                    m.ToTable("ProjectGroupEmployees");
                });
            #endregion " Relations "

        }

        /// <summary>
        /// Configuration class Task
        /// </summary>
        private static void ConfigureTask(DbModelBuilder modelbuilder)
        {
            #region " Main configuration "

            //Specify database table name, primary keys and composite primary keys and specify the Properties
            modelbuilder.Entity<Task>()
                .Map(m => m.ToTable("Tasks"))
                .HasKey(key => key.IdTask);

            #endregion " Main configuration "

            #region " Columns Mapping "

            // Task      ---  columnName & type
            modelbuilder.Entity<Task>().Property(p => p.IdTask).HasColumnName("TaskId").HasColumnType("int");
            // Name keeps its CLR type and EF's default column type; only the column name is set
            // here.
            modelbuilder.Entity<Task>().Property(p => p.Name).HasColumnName("Name");
            modelbuilder.Entity<Task>().Property(p => p.IdProject).HasColumnName("ProjectId").HasColumnType("int");
            // The ActivatedRow property is stored in a column named ActiveRow as a SQL bit.
            modelbuilder.Entity<Task>().Property(p => p.ActivatedRow).HasColumnName("ActiveRow").HasColumnType("bit");
            // The SQL date type keeps no time of day, so any time set on these DateTime values is
            // lost when saved and reads back as midnight.
            modelbuilder.Entity<Task>().Property(p => p.CreationDate).HasColumnName("CreationDate").HasColumnType("date");
            modelbuilder.Entity<Task>().Property(p => p.EndDate).HasColumnName("EndDate").HasColumnType("date");
            modelbuilder.Entity<Task>().Property(p => p.StartDate).HasColumnName("StartDate").HasColumnType("date");
            modelbuilder.Entity<Task>().Property(p => p.FinnishDate).HasColumnName("FinnishDate").HasColumnType("date");

            #endregion " Columns Mapping "

            #region " Relations "

            // A task needs a project. Task and ProjectGroup each carry their own ProjectId, and no
            // rule here requires them to match.
            modelbuilder.Entity<Task>()
                .HasRequired(e => e.Project)
                .WithMany(x => x.Tasks)
                .HasForeignKey(fk => fk.IdProject);
                

            // Task is the left side, so in TaskGroups TaskId refers to Tasks and GroupId refers to
            // ProjectGroups, the same group column name used in ProjectGroupEmployees.
            modelbuilder.Entity<Task>()
                .HasMany(e1 => e1.ProjectGroups)
                .WithMany(e2 => e2.Tasks)
                .Map(m => {
                    m.MapLeftKey("TaskId");
                    m.MapRightKey("GroupId");
                    m.ToTable("TaskGroups");
                });
            #endregion " Relations "

        }

        /// <summary>
        /// Configuration class Imputation
        /// </summary>
        private static void ConfigureImputation(DbModelBuilder modelbuilder)
        {
            #region " Main configuration "

            //Specify database table name, primary keys and composite primary keys and specify the Properties
            modelbuilder.Entity<Imputation>()
                .Map(m => m.ToTable("Imputations"))
                .HasKey(key => key.IdImputation);

            #endregion " Main configuration "

            #region " Columns Mapping "

            // Imputation --- columnName & type
            modelbuilder.Entity<Imputation>().Property(p => p.IdImputation).HasColumnName("ImputationId").HasColumnType("int");
            // DatabaseGeneratedOption.None means EF sends the Guid held in IdEmployee on insert
            // instead of waiting for the database to make one, so code must set it to an existing
            // employee's key.
            modelbuilder.Entity<Imputation>().Property(p => p.IdEmployee).HasColumnName("EmployeeId").HasColumnType("uniqueidentifier").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.None);
            modelbuilder.Entity<Imputation>().Property(p => p.IdTask).HasColumnName("TaskId").HasColumnType("int");
            modelbuilder.Entity<Imputation>().Property(p => p.CreationDate).HasColumnName("CreationDate").HasColumnType("date");
            // StartDate and FinnishDate are date-only columns like the creation date.
            modelbuilder.Entity<Imputation>().Property(p => p.StartDate).HasColumnName("StartDate").HasColumnType("date");
            modelbuilder.Entity<Imputation>().Property(p => p.FinnishDate).HasColumnName("FinnishDate").HasColumnType("date");
            // SQL float is an 8-byte floating-point type, so fractional hours are stored
            // approximately, not as exact decimals.
            modelbuilder.Entity<Imputation>().Property(p => p.Hours).HasColumnName("Hours").HasColumnType("float");
            // Commentary is stored in the Remmarks column as nvarchar(max), so its length is not
            // capped.
            modelbuilder.Entity<Imputation>().Property(p => p.Commentary).HasColumnName("Remmarks").HasColumnType("nvarchar").IsMaxLength();

            #endregion " Columns Mapping "

            #region " Relations "

            // Each imputation must point to one task through IdTask. Together with the employee
            // relationship below, every imputation row links a task to an employee.
            modelbuilder.Entity<Imputation>()
                .HasRequired(e1 => e1.Task)
                .WithMany(e2 => e2.Imputations)
                .HasForeignKey(frk => frk.IdTask);

            // The foreign key is the Guid IdEmployee mapped above, so the employee's key must also
            // be a uniqueidentifier.
            modelbuilder.Entity<Imputation>()
                .HasRequired(h => h.Employee)
                .WithMany(p => p.Imputations)
                .HasForeignKey(p => p.IdEmployee);

            
            #endregion " Relations "

        }

        /// <summary>
        /// Configuration class Aspnetrole
        /// </summary>
        private static void ConfigureAspNetRole(DbModelBuilder modelbuilder)
        {
            #region Main configuration

            //Specify database table name, primary keys and composite primary keys and specify the Properties
            modelbuilder.Entity<AspNetRole>()
                .Map(m => m.ToTable("AspNetRoles"))
                .HasKey(key => key.Id);
            #endregion " Main configuration"

            #region "  columns mapping "

            // aspNetRole  ---  columnName & Type
            modelbuilder.Entity<AspNetRole>().Property(p => p.Id).HasColumnName("Id");
            // Role columns keep their property names and default types, and no relationships are
            // set for roles here.
            modelbuilder.Entity<AspNetRole>().Property(p => p.Name).HasColumnName("Name");
            modelbuilder.Entity<AspNetRole>().Property(p => p.Description).HasColumnName("Description");
            // Discriminator is mapped as an ordinary column, so EF reads and writes it like any
            // other value.
            modelbuilder.Entity<AspNetRole>().Property(p => p.Discriminator).HasColumnName("Discriminator");

            #endregion

        }

        /// <summary>
        /// Configuration class UserCalendar
        /// </summary>
        private static void ConfigureUserCalendar(DbModelBuilder modelbuilder)
        {
            #region Main Configuration
            //Specify database table name, primary keys and composite primary keys and specify the Properties
            modelbuilder.Entity<UserCalendar>()
                .Map(m => m.ToTable("UserCalendars"))                
                .HasKey(key => new {key.UserName, key.Year, key.CalendarType});
            #endregion Main Configuration

            #region Columns Mapping
            // Calendar -- ColumnName & Type
            modelbuilder.Entity<UserCalendar>()
                .Property(p => p.UserName).HasColumnName("AspNetUserName").HasMaxLength(256);
            // IdCalendar is not part of the key. The composite key of user name, year and calendar
            // type allows at most one row for each combination.
            modelbuilder.Entity<UserCalendar>()
                .Property(p => p.IdCalendar).HasColumnName("IdCalendar").HasColumnType("decimal");            
            // HasMaxLength(4) limits the Year column to four characters, enough for a four-digit
            // year.
            modelbuilder.Entity<UserCalendar>()
                .Property(p => p.Year).HasColumnName("Year").HasMaxLength(4);
            // CalendarType is part of the primary key, so it can't be null and is capped at 100
            // characters.
            modelbuilder.Entity<UserCalendar>()
                .Property(p => p.CalendarType).HasColumnName("CalendarType").HasMaxLength(100);
            #endregion
        }

        /// <summary>
        /// Configuration class Calendar
        /// </summary>
        private static void ConfigureCalendar(DbModelBuilder modelbuilder)
        {
            #region Main Configuration
            //Specify database table name, primary keys and composite primary keys and specify the Properties
            var calendar = modelbuilder.Entity<Calendar>()
                .Map(m => m.ToTable("Calendar"))
                .HasKey(key => new { key.Id});
            #endregion Main Configuration

            #region Columns Mapping
            // Calendar -- ColumnName & Type
            calendar.Property(p => p.Id ).HasColumnName("Id").HasColumnType("int").HasDatabaseGeneratedOption(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity);
            // The calendar name is capped at 256 characters, the same limit as the user name in
            // UserCalendars.
            calendar.Property(p => p.Name).HasColumnName("Name").HasMaxLength(256);
            // Year uses the same four-character limit as UserCalendar.Year.
            calendar.Property(p => p.Year).HasColumnName("Year").HasMaxLength(4);
            #endregion

            // HasEmployees gets no column, so EF never saves or loads it, and it can't be used in
            // a LINQ-to-Entities query.
            calendar.Ignore(p => p.HasEmployees);

            #region Relations
            // No inverse navigation or foreign key is named, so EF conventions decide how
            // non-working days refer back to their calendar.
            calendar.HasMany(p => p.CalendarNonWorkingDays);
            // A calendar can't be saved without an organizational unit. The foreign key column
            // name comes from convention.
            calendar.HasRequired(p => p.OrganizationalUnit);
            // With cascade delete on, deleting a calendar also deletes the time tables whose
            // CalendarId points to it.
            calendar.HasMany(p => p.CalendarTimeTables)
                .WithRequired(c => c.Calendar)
                .HasForeignKey(p => p.CalendarId)
                .WillCascadeOnDelete();

            // Cascade is off, so a workday type that is still used by any calendar can't be
            // deleted until those calendars are removed or moved to another type.
            calendar.HasRequired(p => p.WorkdayType)
                .WithMany(x => x.Calendars)
                .HasForeignKey(p => p.IdWorkdayType)
                .WillCascadeOnDelete(false);
            // Cascade is off here too, so a calendar's CalendarEmployees rows must be deleted
            // before the calendar itself, or the delete fails on the foreign key.
            calendar.HasMany(p => p.CalendarEmployees)
                .WithRequired(x => x.Calendar)
                .HasForeignKey(p => p.IdCalendar)
                .WillCascadeOnDelete(false);
            #endregion Relations
        }
        #endregion Configuration
    }
}
