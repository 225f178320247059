/*
 * Moves the calendar schema to singular table names, widens several int keys to decimal(18,0),
 * replaces weekly hours with annual hours on workday types and moves the ExceptionOverId
 * self-reference from CalendarTimeTables to CalendarWorkday. Up runs in a fixed order: drop every
 * foreign key, index, primary key and default constraint that touches a column, change the
 * columns, then rebuild the keys and indexes. The generated partial half supplies the migration Id
 * and the resource-stored Target model that Entity Framework uses to order and record this step.
 * Down reverses the schema changes and drops the helper procedure that Up creates.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class Calendar_Annual_Workday : DbMigration
    {
        /// <summary>
        /// SQL Server rejects ALTER COLUMN on a column still used by a key, index or default
        /// constraint, so every removal here must come before the AlterColumn calls and every
        /// re-creation after them.
        /// </summary>
        public override void Up()
        {
            // Creates a helper that builds an ALTER TABLE ... DROP CONSTRAINT statement from the
            // default constraint found by joining sys.tables, sys.default_constraints and
            // sys.columns, then runs it with execute; the constraint name is looked up rather than
            // written into the migration.
            Sql(
                @"
            CREATE PROCEDURE[dbo].[sp_DropDefaultConstraintFor]
            (
                @schema_name nvarchar(256),
                @table_name nvarchar(256),
                @col_name nvarchar(256)
            )
            AS
            BEGIN
                declare @Command  nvarchar(1000)

                set @schema_name = N'dbo'
                set @table_name = N'CalendarTimeTableDay'
                set @col_name = N'WorkWeekId'

                select @Command = 'ALTER TABLE ' + @schema_name + '.' + @table_name + ' drop constraint ' + d.name
                 from sys.tables t
                 join sys.default_constraints d
                   on d.parent_object_id = t.object_id
                 join sys.columns c
                   on c.object_id = t.object_id and c.column_id = d.parent_column_id
                 where t.name = @table_name and t.schema_id = schema_id(@schema_name) and c.name = @col_name

                execute(@Command)
            END
            ");

            // Renaming a table does not rename its constraints, so the foreign keys below keep
            // their plural-based names.
            RenameTable(name: "dbo.CalendarWorkWeeks", newName: "CalendarWorkWeek");
            RenameTable(name: "dbo.CalendarWorkdays", newName: "CalendarWorkday");
            RenameTable(name: "dbo.CalendarWorkdayTypes", newName: "CalendarWorkdayType");

            // These constraints are dropped by their literal old names; DropForeignKey would
            // derive names from the new singular table names, and those would not match.
            Sql(@"ALTER TABLE dbo.CalendarWorkday DROP CONSTRAINT ""FK_dbo.CalendarWorkdays_dbo.CalendarWorkWeeks_WorkWeekId""");
            Sql(@"ALTER TABLE dbo.CalendarWorkday DROP CONSTRAINT ""FK_dbo.CalendarWorkdays_dbo.CalendarWorkdayTypes_WorkdayTypeId""");
            Sql(@"ALTER TABLE dbo.CalendarTimeTableDay DROP CONSTRAINT ""FK_dbo.CalendarTimeTableDay_dbo.CalendarWorkWeeks_WorkWeekId""");

            // This self-reference on CalendarTimeTables is replaced by one on CalendarWorkday,
            // added at the new ExceptionOverId column and rebuilt below.
            DropForeignKey("dbo.CalendarTimeTables", "ExceptionOverId", "dbo.CalendarTimeTables");
            // The unique (WorkWeekId, DayOfWeek) index blocks the type change of WorkWeekId and is
            // recreated with the same name afterwards.
            DropIndex("dbo.CalendarTimeTableDay", "CalendarTimeTableDay");
            DropIndex("dbo.CalendarWorkday", new[] { "WorkdayTypeId" });
            DropIndex("dbo.CalendarWorkday", new[] { "WorkWeekId" });
            DropIndex("dbo.CalendarTimeTables", new[] { "ExceptionOverId" });
            DropPrimaryKey("dbo.CalendarWorkday");
            DropPrimaryKey("dbo.CalendarWorkWeek");
            DropPrimaryKey("dbo.CalendarWorkdayType");
            // Nullable, so existing workday rows simply get no exception link.
            AddColumn("dbo.CalendarWorkday", "ExceptionOverId", c => c.Decimal(precision: 18, scale: 0));
            // No step copies WeeklyHours into AnnualHours, so weekly values are not carried over
            // before WeeklyHours is dropped.
            AddColumn("dbo.CalendarWorkdayType", "AnnualHours", c => c.Double(nullable: false));
            AlterColumn("dbo.CalendarWorkWeek", "Id", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));

            AlterColumn("dbo.CalendarWorkday", "Id", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            AlterColumn("dbo.CalendarWorkday", "WorkWeekId", c => c.Decimal(nullable: false, precision: 18, scale: 0));

            // The default constraint on WorkWeekId would block the following AlterColumn, so it is
            // removed first through the helper procedure.
            Sql(@"EXECUTE sp_DropDefaultConstraintFor ""dbo"",""CalendarTimeTableDay"",""WorkWeekId""");
            AlterColumn("dbo.CalendarTimeTableDay", "WorkWeekId", c => c.Decimal(nullable: false, precision: 18, scale: 0));

            AlterColumn("dbo.CalendarWorkdayType", "Id", c => c.Decimal(nullable: false, precision: 18, scale: 0, identity: true));
            AlterColumn("dbo.CalendarWorkdayType", "Label", c => c.String(maxLength: 256));
            AddPrimaryKey("dbo.CalendarWorkWeek", "Id");
            AddPrimaryKey("dbo.CalendarWorkday", "Id");
            AddPrimaryKey("dbo.CalendarWorkdayType", "Id");
            CreateIndex("dbo.CalendarTimeTableDay", new[] { "WorkWeekId", "DayOfWeek" }, unique: true, name: "CalendarTimeTableDay");
            CreateIndex("dbo.CalendarWorkday", "ExceptionOverId");
            CreateIndex("dbo.CalendarWorkday", "WorkWeekId");
            CreateIndex("dbo.CalendarWorkdayType", "Id");
            // A workday can point at another workday it is an exception over; the column is
            // nullable, so ordinary days have no target.
            AddForeignKey("dbo.CalendarWorkday", "ExceptionOverId", "dbo.CalendarWorkday", "Id");
            // Makes each workday type's Id reference a workday row with the same Id, so a type row
            // can only exist once that workday exists.
            AddForeignKey("dbo.CalendarWorkdayType", "Id", "dbo.CalendarWorkday", "Id");
            // With cascade delete, removing a work week also removes its workdays and its
            // timetable days.
            AddForeignKey("dbo.CalendarWorkday", "WorkWeekId", "dbo.CalendarWorkWeek", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarTimeTableDay", "WorkWeekId", "dbo.CalendarWorkWeek", "Id", cascadeDelete: true);
            // The workday-to-type link now runs through the type's Id, so this column and its
            // values are discarded.
            DropColumn("dbo.CalendarWorkday", "WorkdayTypeId");
            DropColumn("dbo.CalendarTimeTables", "ExceptionOverId");
            DropColumn("dbo.CalendarWorkdayType", "WeeklyHours");
        }
        
        /// <summary>
        /// Narrowing decimal(18,0) back to int fails with an overflow if any stored value exceeds
        /// 2,147,483,647, for example a workday Id of 3,000,000,000.
        /// </summary>
        public override void Down()
        {
            AddColumn("dbo.CalendarWorkdayType", "WeeklyHours", c => c.Single(nullable: false));
            AddColumn("dbo.CalendarTimeTables", "ExceptionOverId", c => c.Decimal(precision: 18, scale: 0));
            // Added back empty; the type links that Up discarded are not restored.
            AddColumn("dbo.CalendarWorkday", "WorkdayTypeId", c => c.Int(nullable: false));
            DropForeignKey("dbo.CalendarTimeTableDay", "WorkWeekId", "dbo.CalendarWorkWeek");
            DropForeignKey("dbo.CalendarWorkday", "WorkWeekId", "dbo.CalendarWorkWeek");
            DropForeignKey("dbo.CalendarWorkdayType", "Id", "dbo.CalendarWorkday");
            DropForeignKey("dbo.CalendarWorkday", "ExceptionOverId", "dbo.CalendarWorkday");
            DropIndex("dbo.CalendarWorkdayType", new[] { "Id" });
            DropIndex("dbo.CalendarWorkday", new[] { "WorkWeekId" });
            DropIndex("dbo.CalendarWorkday", new[] { "ExceptionOverId" });
            DropIndex("dbo.CalendarTimeTableDay", "CalendarTimeTableDay");
            DropPrimaryKey("dbo.CalendarWorkdayType");
            DropPrimaryKey("dbo.CalendarWorkday");
            DropPrimaryKey("dbo.CalendarWorkWeek");
            AlterColumn("dbo.CalendarWorkdayType", "Label", c => c.String());
            AlterColumn("dbo.CalendarWorkdayType", "Id", c => c.Int(nullable: false, identity: true));
            AlterColumn("dbo.CalendarWorkday", "WorkWeekId", c => c.Int(nullable: false));
            AlterColumn("dbo.CalendarWorkday", "Id", c => c.Int(nullable: false, identity: true));
            AlterColumn("dbo.CalendarWorkWeek", "Id", c => c.Int(nullable: false, identity: true));
            AlterColumn("dbo.CalendarTimeTableDay", "WorkWeekId", c => c.Int(nullable: false));
            DropColumn("dbo.CalendarWorkdayType", "AnnualHours");
            DropColumn("dbo.CalendarWorkday", "ExceptionOverId");
            AddPrimaryKey("dbo.CalendarWorkdayType", "Id");
            AddPrimaryKey("dbo.CalendarWorkday", "Id");
            AddPrimaryKey("dbo.CalendarWorkWeek", "Id");
            RenameColumn("dbo.CalendarWorkdayType", "Id", "WorkdayTypeId");
            AddColumn("dbo.CalendarWorkdayType", "Id", c => c.Int(nullable: false, identity: true));
            CreateIndex("dbo.CalendarTimeTables", "ExceptionOverId");
            CreateIndex("dbo.CalendarWorkday", "WorkWeekId");
            CreateIndex("dbo.CalendarWorkday", "WorkdayTypeId");
            CreateIndex("dbo.CalendarTimeTableDay", new[] { "WorkWeekId", "DayOfWeek" }, unique: true, name: "CalendarTimeTableDay");
            // The plural names come back before the foreign keys that refer to them.
            RenameTable(name: "dbo.CalendarWorkdayType", newName: "CalendarWorkdayTypes");
            RenameTable(name: "dbo.CalendarWorkday", newName: "CalendarWorkdays");
            RenameTable(name: "dbo.CalendarWorkWeek", newName: "CalendarWorkWeeks");
            AddForeignKey("dbo.CalendarTimeTableDay", "WorkWeekId", "dbo.CalendarWorkWeeks", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarWorkdays", "WorkWeekId", "dbo.CalendarWorkWeeks", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarWorkdays", "WorkdayTypeId", "dbo.CalendarWorkdayTypes", "Id", cascadeDelete: true);
            AddForeignKey("dbo.CalendarTimeTables", "ExceptionOverId", "dbo.CalendarTimeTables", "Id");
            // Removes the procedure Up created, so the database is left without it after the
            // rollback.
            DropStoredProcedure("sp_DropDefaultConstraintFor");
        }
    }
}
