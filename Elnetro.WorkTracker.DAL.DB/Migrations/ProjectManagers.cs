/*
 * Migrates project staffing from individual task assignments to project groups and leaves the
 * project employee table holding only responsibles. Up first runs one SQL batch. That batch turns
 * each task's set of assigned employees into a group of the same project, reusing a group with
 * exactly that membership where one exists. It also puts project employees who have no task and no
 * group into one new default group per project. It then copies the old responsibles rows into the
 * employee table and removes every non-responsible row and every task link, after which the schema
 * steps drop the old responsibles table and give its name to the employee table.
 */
namespace Elnetro.WorkTracker.DAL.DB.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ProjectManagers : DbMigration
    {
        /// <summary>
        /// The task cursor reaches only tasks that have a row in erp_Tareas and a project in
        /// Projects, since both are inner joins. A group matches when the number of its members
        /// shared with the task equals the task's count and its total size equals that count too.
        /// For task employees {A, B}, group {A, B} passes both tests (2 = 2, 2 = 2), {A, B, C}
        /// fails the size test (3 ≠ 2) and {A} fails the shared test (1 ≠ 2). If several groups
        /// match, TOP 1 takes one. A new group gets the prefix plus the task name cut to 30
        /// characters.
        /// </summary>
        public override void Up()
        {
            // Cambio: Añadir niveles de responsables de proyecto y asignar empleados existentes a grupos en consecuencia. 
            
            Sql(@"
                    DECLARE @idTask INT
                    DECLARE @projectGroup TABLE(idProjectGroup INT)

                    --Selecciona tareas con empleados asignados individualmente.
                    DECLARE tasks CURSOR FOR 
                    SELECT tpe.IdTarea
                    FROM erp_TareasProyectosEmpleados tpe
                    INNER JOIN erp_Tareas t
	                    ON tpe.IdTarea = t.IdTarea
                    INNER JOIN Projects p
	                    ON t.IdProyecto = p.IdProject
                    GROUP BY tpe.IdTarea
                    ORDER BY tpe.IdTarea

                    OPEN tasks
                    FETCH NEXT
                    FROM tasks INTO @idTask

	                    -- Recorre tareas.
	                    WHILE @@FETCH_STATUS = 0
	                    BEGIN

		                    DECLARE @taskEmployees TABLE(idEmployee UNIQUEIDENTIFIER)
		                    DELETE FROM @taskEmployees 

		                    -- Selecciona empleados de la tarea. !! Existen en la BD Empleados asignados a tareas inexistentes y viceversa.
		                    INSERT INTO @taskEmployees 
			                    SELECT pe.IdEmpleado
			                    FROM erp_TareasProyectosEmpleados tpe
			                    INNER JOIN erp_Tareas t
				                    ON tpe.IdTarea = t.IdTarea
			                    INNER JOIN erp_ProyectosEmpleados pe
				                    ON pe.IdProyectoEmpleado = tpe.IdProyectoEmpleado
			                    WHERE t.IdTarea = @idTask
		
		                    DECLARE @idGroup INT = NULL
		                    DECLARE @idProject INT 

		                    -- **** Selecciona proyecto de la tarea 
		                    SELECT @idProject = IdProyecto 
		                    FROM erp_Tareas WHERE IdTarea = @idTask
		
		                    -- Busca si existe un grupo ya creado con los empleados de la tarea en el proyecto
		                    SELECT TOP 1 @idGroup = pg.IdProyectoGrupo
		                    FROM erp_ProyectosGrupos pg
		                    INNER JOIN erp_ProyectosGruposEmpleados pge
			                    ON pge.IdGrupo = pg.IdProyectoGrupo
		                    WHERE pg.IdProyecto = @idProject 
			                    -- Todos los empleados de la tarea estan dentro del grupo
			                    AND (SELECT COUNT(*) FROM (SELECT prge.IdEmpleado FROM erp_ProyectosGruposEmpleados prge WHERE prge.IdGrupo = pg.IdProyectoGrupo INTERSECT SELECT idEmployee FROM @taskEmployees) c) = (SELECT COUNT(*) FROM @taskEmployees)
			                    -- El grupo contiene solo los empleados de la tarea y no empleados adicionales
			                    AND (SELECT COUNT(*) FROM erp_ProyectosGruposEmpleados prge WHERE prge.IdGrupo = pg.IdProyectoGrupo) = (SELECT COUNT(*) FROM @taskEmployees)                            

		                    DELETE FROM @projectGroup

		                    IF @idGroup IS NOT NULL
		                    -- Existe un grupo con los empleados, asigna el grupo a la tarea
			                    BEGIN
			                    INSERT INTO erp_TareasGrupos (IdTarea, IdGrupo) VALUES( @idTask, @idGroup)
			                    UPDATE erp_ProyectosGrupos SET Nombre = 'Grupo por defecto' WHERE IdProyectoGrupo = @idGroup
			                    END
		                    ELSE
		                    -- No existe grupo con los empleados, crea uno nuevo por defecto y lo asigna a la tarea
			                    BEGIN
			                    INSERT INTO erp_ProyectosGrupos (IdProyecto, Nombre) OUTPUT INSERTED.IdProyectoGrupo INTO @projectGroup(idProjectGroup) VALUES(@idProject, 'Grupo por defecto: ' + (SELECT CAST(Nombre AS nvarchar(30)) FROM erp_Tareas WHERE IdTarea = @idTask))
			                    INSERT INTO erp_ProyectosGruposEmpleados (IdGrupo, IdEmpleado) SELECT(SELECT idProjectGroup FROM @projectGroup) AS IdGrupo, idEmployee AS IdEmpleado FROM @taskEmployees 
			                    INSERT INTo erp_TareasGrupos (IdTarea, IdGrupo) VALUES(@idTask, (SELECT idProjectGroup FROM @projectGroup))
			                    END

	                    FETCH NEXT FROM tasks INTO @idTask
                    END
                    CLOSE tasks
                    DEALLOCATE tasks


                    -- Empleados asignados individualmente pero que no estan asignados a ninguna tarea (responsables) 
                    DECLARE projects CURSOR FOR 
                    SELECT
	                    p.IdProject AS IdProyecto
                    FROM Projects p
                    INNER JOIN erp_ProyectosEmpleados pe
	                    ON pe.IdProyecto = p.IdProject
                    WHERE pe.IdEmpleado NOT IN(
	                    SELECT
		                    pre.IdEmpleado 
	                    FROM erp_TareasProyectosEmpleados tpe 
	                    INNER JOIN erp_Tareas ta 
		                    ON ta.IdTarea = tpe.IdTarea
	                    INNER JOIN erp_ProyectosEmpleados pre
		                    ON pre.IdProyectoEmpleado = tpe.IdProyectoEmpleado
	                    WHERE ta.IdProyecto = p.IdProject
                    ) AND pe.IdEmpleado NOT IN (
	                    SELECT
		                    pge.IdEmpleado
	                    FROM erp_ProyectosGruposEmpleados pge
	                    INNER JOIN erp_ProyectosGrupos pg
		                    ON pg.IdProyectoGrupo = pge.IdGrupo
	                    WHERE pg.IdProyecto = p.IdProject
                    )
                    GROUP BY p.IdProject

                    OPEN projects
                    FETCH NEXT
                    FROM projects INTO @idProject

	                    WHILE @@FETCH_STATUS = 0
	                    BEGIN

	                    DELETE FROM @projectGroup

	                    -- Inserta grupo para asignar responsables
	                    INSERT INTO erp_ProyectosGrupos(IdProyecto, Nombre)
		                    OUTPUT INSERTED.IdProyectoGrupo INTO @projectGroup(idProjectGroup)
		                    VALUES( @idProject, 'Grupo por defecto')

	                    -- Inserta responsables en el grupo
	                    INSERT INTO erp_ProyectosGruposEmpleados(IdGrupo,IdEmpleado)
		                    SELECT
			                    (SELECT idProjectGroup FROM @projectGroup) AS IdGrupo,
			                    pe.IdEmpleado AS IdEmpleado
		                    FROM Projects p
		                    INNER JOIN erp_ProyectosEmpleados pe
			                    ON pe.IdProyecto = p.IdProject
		                    WHERE
                                p.IdProject = @idProject 
                                AND pe.IdEmpleado NOT IN(
			                        SELECT
				                        pre.IdEmpleado 
			                        FROM erp_TareasProyectosEmpleados tpe 
			                        INNER JOIN erp_Tareas ta 
				                        ON ta.IdTarea = tpe.IdTarea
			                        INNER JOIN erp_ProyectosEmpleados pre
				                        ON pre.IdProyectoEmpleado = tpe.IdProyectoEmpleado
			                        WHERE ta.IdProyecto = p.IdProject
		                        ) AND pe.IdEmpleado NOT IN (
			                        SELECT
				                        pge.IdEmpleado
			                        FROM erp_ProyectosGruposEmpleados pge
			                        INNER JOIN erp_ProyectosGrupos pg
				                        ON pg.IdProyectoGrupo = pge.IdGrupo
			                        WHERE pg.IdProyecto = p.IdProject
		                        ) 

	                    FETCH NEXT FROM projects INTO @idProject

                    END
                    CLOSE projects
                    DEALLOCATE projects


                    -- Agrupa los empleados asignados en grupos como responsables en la misma tabla que los empleados responsables asignados individualmente.
                    INSERT INTO erp_ProyectosEmpleados(IdProyecto,IdEmpleado,IsResponsible,IsMaxResponsible)
	                    SELECT
		                    pr.IdProyecto AS IdProyecto,
		                    pr.IdEmpleado AS IdEmpleado,
		                    pr.IsResponsible AS IsResponsible,
		                    pr.IsMaxResponsible AS IsResponsible
	                    FROM erp_ProyectosResponsables pr

                
                    DELETE FROM erp_TareasProyectosEmpleados    
                    DELETE FROM erp_ProyectosEmpleados WHERE IsResponsible = 0 AND IsMaxResponsible = 0
                    
                ");

            // Parte normal en migraciones.
            
            // Renombra tabla de empleados por defecto a la de responsables.
            DropTable("dbo.erp_ProyectosResponsables");
            // Migration operations run in the order they are added, so the SQL batch copies the
            // erp_ProyectosResponsables rows before the drop above removes that table, and the
            // drop frees the name for this rename. Because the batch also deleted every row with
            // both flags at 0, the renamed table holds only responsible and top-responsible
            // entries.
            RenameTable(name: "dbo.erp_ProyectosEmpleados", newName: "erp_ProyectosResponsables");
        }
        
        /// <summary>
        /// Only the table names and structure are reversed. The restored erp_ProyectosEmpleados
        /// keeps just the responsible rows, and the recreated responsibles table starts empty.
        /// Groups, group members and task-group links created by Up remain, and deleted task
        /// assignments are not brought back.
        /// </summary>
        public override void Down()
        {
            // Renaming back has to come first, because erp_ProyectosResponsables is the current
            // name of this table and creating the new one before this step would clash with it.
            RenameTable(name: "dbo.erp_ProyectosResponsables", newName: "erp_ProyectosEmpleados");
            // The key is a numeric column of precision 18 with no identity option set, so every
            // insert into the recreated table has to supply IdProyectoResponsable itself.
            // IdEmpleado is a non-null Guid, and both flags are non-null booleans.
            CreateTable(
                "dbo.erp_ProyectosResponsables",
                c => new
                    {
                        IdProyectoResponsable = c.Decimal(nullable: false, precision: 18, storeType: "numeric"),
                        IdProyecto = c.Decimal(nullable: false, precision: 18, storeType: "numeric"),
                        IdEmpleado = c.Guid(nullable: false),
                        IsResponsible = c.Boolean(nullable: false),
                        IsMaxResponsible = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.IdProyectoResponsable);
            
        }
    }
}
