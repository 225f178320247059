/*
 * Maps five entity types to tables for Entity Framework 6 Code First: Email, ErpCode, Filter,
 * Employee and CalendarEmployee. It sets table names, keys, column names, SQL types, lengths,
 * unique indexes and relationships. Each static method only adds configuration to the
 * DbModelBuilder passed in and reads or writes no data. The Employee mapping joins the others: its
 * Guid key is the target of the IdEmployee foreign key on CalendarEmployee, so the column types
 * set here and in ConfigureCalendarEmployee must stay in step.
 */
namespace Elnetro.WorkTracker.DAL.DB
{
	using System;
	using System.Data.Entity;
	using System.Data.Entity.Infrastructure.Annotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using System.Linq;
	using Elnetro.WorkTracker.Entities;

	public partial class WorkTrackerContext : DbContext
	{
		//i metodi che definiscono le relazioni vengono richiamati all'avvio dell'applicazione per creare il modello fisico dei dati, di fatto non fanno parte della gestione del modello dati
		private static void ConfigureEmail(DbModelBuilder modelbuilder) {
			// Email goes to table Emails with the single key Id.
			modelbuilder.Entity<Email>()
		        .Map(m => { m.ToTable("Emails"); } )
				//set primary key
				.HasKey( key => key.Id);
			// Id is stored as decimal, and no generated option is set for it here.
			modelbuilder.Entity<Email>().Property(p => p.Id).HasColumnName("Id").HasColumnType ("decimal");
			// From and To are varchar limited to 50 characters, which bounds a single address.
			modelbuilder.Entity<Email>().Property(p => p.From).HasColumnName ("From").HasColumnType("varchar").HasMaxLength(50);
			modelbuilder.Entity<Email>().Property(p => p.To).HasColumnName ("To").HasColumnType("varchar").HasMaxLength(50);
			modelbuilder.Entity<Email>().Property(p => p.Title).HasColumnName ("Title").HasColumnType("varchar").HasMaxLength(500);
			modelbuilder.Entity<Email>().Property(p => p.Body).HasColumnName ("Body").HasColumnType("ntext");
			modelbuilder.Entity<Email>().Property(p => p.Creation).HasColumnName ("CreationDate").HasColumnType("date");
			modelbuilder.Entity<Email>().Property(p => p.LastTry).HasColumnName ("LastTry").HasColumnType("date");
			modelbuilder.Entity<Email>().Property(p => p.LastException).HasColumnName ("LastException").HasColumnType("varchar").HasMaxLength(500);
			modelbuilder.Entity<Email>().Property(p => p.TryNumber).HasColumnName ("TryNumber").HasColumnType("decimal");
			// The HtmlBody property is stored in a column with a different name, IsHtmlBody, as a
			// bit.
			modelbuilder.Entity<Email>().Property(p => p.HtmlBody).HasColumnName ("IsHtmlBody").HasColumnType("bit");
			// The BBCMail property maps to the plural column BBCMails, varchar up to 1000
			// characters.
			modelbuilder.Entity<Email>().Property(p => p.BBCMail).HasColumnName ("BBCMails").HasColumnType("varchar").HasMaxLength(1000);
		}
		
		private static void ConfigureErpCode(DbModelBuilder modelbuilder) {
			// The key is the pair EntityCode plus Year, so a given code appears once per year,
			// with its Count held on that row.
			modelbuilder.Entity<ErpCode>()
		        .Map(m => { m.ToTable("ERPCodes"); } )
				//set primary key
				.HasKey( k => new {k.EntityCode, k.Year});
			
			modelbuilder.Entity<ErpCode>().Property(p => p.EntityCode).HasColumnName ("EntityCode").HasColumnType("varchar").HasMaxLength(50);
			modelbuilder.Entity<ErpCode>().Property(p => p.Year).HasColumnName ("Year").HasColumnType("decimal");
			modelbuilder.Entity<ErpCode>().Property(p => p.Count).HasColumnName ("Count").HasColumnType("decimal");
		}
		
		private static void ConfigureFilter(DbModelBuilder modelbuilder) {
			modelbuilder.Entity<Filter>()
		        .Map(m => { m.ToTable("Filters"); } )
				//set primary key
				.HasKey( k => k.Id);
			// Id is an identity column, so the database assigns it on insert.
			modelbuilder.Entity<Filter>().Property(k => k.Id).HasColumnName("Id").HasColumnType ("int").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity).IsRequired();
			modelbuilder.Entity<Filter>().Property(p => p.IdEmployee).HasColumnName ("IdEmployee").HasColumnType ("uniqueidentifier");
			modelbuilder.Entity<Filter>().Property(p => p.Type).HasColumnName ("Type").HasColumnType("nvarchar").HasMaxLength(50);
			modelbuilder.Entity<Filter>().Property(p => p.Name).HasColumnName ("Name").HasColumnType("nvarchar").HasMaxLength(50);
			modelbuilder.Entity<Filter>().Property(p => p.FilterContent).HasColumnName ("Filter").HasColumnType("ntext");
		}
		
		private static void ConfigureEmployee(DbModelBuilder modelbuilder) {
			// The configuration is kept in e so that every following property and relationship
			// call builds on it.
			var e = modelbuilder.Entity<Employee>()
		        .Map(m => { m.ToTable("Employees"); } )
				//set primary key
				.HasKey( key => key.IdEmployee);
			//relationships...
			e.Property(p => p.IdEmployee).HasColumnName ("IdUser").HasColumnType ("uniqueidentifier").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None); //in questo caso ho deciso che sono io a dover gestire l'id
			e.Property(p => p.Name).HasColumnName ("Name");
			e.Property(p => p.Surname).HasColumnName ("Surname");
			e.Property(p => p.Phone).HasColumnName ("Phone");
			e.Property(p => p.PhoneExt).HasColumnName ("PhoneExt");
			e.Property(p => p.PrivateEmail).HasColumnName ("PrivateEmail");
			// EnterpriseEmail is required and gets a unique index IX_CorporativeMail, so two
			// employees cannot share it. It has no explicit column name, so the default one
			// applies.
			e.Property(p => p.EnterpriseEmail).IsRequired().HasColumnAnnotation("Index", new IndexAnnotation(new IndexAttribute("IX_CorporativeMail", 2) { IsUnique = true }));
			e.Property(p => p.Photo).HasColumnName ("Photo");
			e.Property(p => p.CreationDate).HasColumnName ("CreationDate").HasColumnType ("date");
			e.Property(p => p.LastAssignmentCheckingDate).HasColumnName ("LastAssignmentCheckingDate").HasColumnType ("date");
			// IdManager is never generated by the database, so the caller must supply it.
			e.Property(p => p.IdManager).HasColumnName ("IdManager").HasDatabaseGeneratedOption(DatabaseGeneratedOption.None); ;
			e.Property(p => p.Language).HasColumnName ("Language");
			e.Property(p => p.DontNotify).HasColumnName ("DontNotify").HasColumnType ("bit");
			// ERPCode is required, at most 10 characters, and unique through the index IX_ERPCode.
			e.Property(p => p.ERPCode).HasColumnName ("ERPCode").IsRequired().HasColumnAnnotation("Index", new IndexAnnotation(new IndexAttribute("IX_ERPCode", 1) { IsUnique = true })).HasMaxLength(10);
			e.Property(p => p.AdmissionDate).HasColumnName ("AdmissionDate").HasColumnType ("date");
			e.Property(p => p.FireDate).HasColumnName ("FireDate").HasColumnType ("date");
			e.Property(p => p.IdLocation).HasColumnName ("IdLocation").HasColumnType("int");
			// Location is optional through IdLocation, and deleting a location does not cascade to
			// its employees.
			e.HasOptional(e1 => e1.Location).WithMany(e2 => e2.Employees).HasForeignKey(frk => frk.IdLocation).WillCascadeOnDelete(false);
			// This is a self-reference: every employee needs a Manager, found through IdManager,
			// and appears in that manager's Employees collection.
			e.HasRequired (emp => emp.Manager).WithMany(p => p.Employees).HasForeignKey(p => p.IdManager);
			// The holiday type has two required links to Employee, one as requester and one as
			// manager. Cascade is off on both, so deleting an employee does not remove holidays.
			e.HasMany (emp => emp.RequestedHolidays).WithRequired(h => h.Employee).WillCascadeOnDelete(false);
			e.HasMany (emp => emp.ManagedHolidays).WithRequired(h => h.Manager).WillCascadeOnDelete(false);
			e.HasMany (p => p.OrganizationalUnits).WithRequired (x => x.Employee).HasForeignKey (fk => fk.IdEmployee);
			e.HasMany (p => p.ProjectManagers).WithRequired (x => x.Employee).HasForeignKey (frk => frk.IdEmployee);
			// No inverse or foreign key is named here, and ConfigureFilter maps Filter.IdEmployee
			// only as a column.
			e.HasMany (p => p.Filters);
			// CalendarsEmployee rows must have an employee through IdEmployee, and they are not
			// deleted along with it.
			e.HasMany (c => c.CalendarsEmployee).WithRequired (c => c.Employee).HasForeignKey (frk => frk.IdEmployee).WillCascadeOnDelete(false);
		}
		
		private static void ConfigureCalendarEmployee(DbModelBuilder modelbuilder){
			var c = modelbuilder.Entity<CalendarEmployee> ()
				.Map (m => { m.ToTable("CalendarEmployee"); });
		    // The key is set as a separate step on the builder kept in c.
		    c.HasKey(k => k.Id);
			c.Property(p => p.Id).HasColumnName ("Id").HasColumnType("int").HasDatabaseGeneratedOption(DatabaseGeneratedOption.Identity).IsRequired();
			c.Property(p => p.EndDate).HasColumnName("EndDate").HasColumnType("date");
			c.Property(p => p.StartDate).HasColumnName("StartDate").HasColumnType("date");
			c.Property(p => p.IdCalendar).HasColumnName("IdCalendar").HasColumnType ("int");
			// This is uniqueidentifier to match the Employee key used by the CalendarsEmployee
			// relationship.
			c.Property(p => p.IdEmployee).HasColumnName("IdEmployee").HasColumnType ("uniqueidentifier");
		}
	}
}
