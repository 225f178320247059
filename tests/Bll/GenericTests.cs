/*
 * Checks the shared behaviour of the business base classes. Through TemplateBll it covers insert,
 * read, update, include loading, AutoMapper projection and delete, plus the conversion of a
 * failing save into ArgumentException. A hand-written unit of work throws queued exceptions, so
 * the retry and dispose rules can be counted without a database.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using AutoMapper;
using Elnetro.WorkTracker.Bll;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.DAL;
using Elnetro.WorkTracker.Entities;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class GenericTests
    {
        /// <summary>
        /// Target type for the AutoMapper projection in the first test.
        /// </summary>
        public class TemplateName
        {
            public string Name { get; set; }
        }

        private readonly World _world = new World();

        [Fact]
        public async System.Threading.Tasks.Task Templates_with_their_tasks_and_groups_are_saved_read_and_deleted_through_the_base_classes()
        {
            var templates = new TemplateBll(_world.UnitOfWork);
            var template = new Template
            {
                Name = "Onboarding",
                IdEmployee = _world.Boss.IdEmployee,
                TemplateTasks = new List<TemplateTask> { new TemplateTask { Name = "Laptop" }, new TemplateTask { Name = "Badge" } },
                TemplateGroups = new List<TemplateGroup> { new TemplateGroup { Name = "New staff", Employees = new List<Employee> { _world.Ana } } }
            };
            // The child tasks and groups are saved with the template in one Save.
            templates.Insert(template);
            templates.Save();

            Assert.Same(template, templates.GetById(template.Id));
            Assert.Equal(2, templates.GetAll("TemplateTasks").Single().TemplateTasks.Count);
            Assert.Single(await templates.GetAllAsync());
            // Each saved task points back to the template through IdTemplate.
            Assert.Equal(new int?[] { template.Id, template.Id }, new TemplateTaskBll(_world.UnitOfWork).GetAll().Select(t => t.IdTemplate));
            Assert.Same(template, new TemplateGroupBll(_world.UnitOfWork).GetAll().Single().Template);
            // The group membership is visible from both sides, the template group and the
            // employee.
            Assert.Same(template.TemplateGroups.Single(), _world.Ana.TemplateGroups.Single());

            template.Name = "Welcome";
            templates.Update(template);
            templates.LoadProperty(template, "TemplateTasks");
            templates.Save();
            // The static AutoMapper configuration is reset before adding the one map that
            // GetAll<TemplateName> needs.
            Mapper.Reset();
            Mapper.Initialize(config => config.CreateMap<Template, TemplateName>());
            Assert.Equal("Welcome", templates.GetAll<TemplateName>().Single().Name);

            // Marking the template Deleted and saving also removes its tasks.
            templates.ChangeState(template, EntityState.Deleted);
            templates.Save();
            Assert.Empty(templates.GetAll());
            Assert.Empty(new TemplateTaskBll(_world.UnitOfWork).GetAll());
        }

        [Fact]
        public void A_failing_save_surfaces_as_the_converted_exception_with_its_cause()
        {
            var projects = new ProjectBll(_world.UnitOfWork);
            projects.Insert(new Project { Name = "Orphan", IdCustomer = 999 });

            // A project pointing at a customer Id that does not exist fails on save. The error
            // arrives as an ArgumentException whose message names the missing Customer.
            var error = Assert.Throws<ArgumentException>(() => projects.Save());
            Assert.Contains("missing Customer", error.Message);
        }

        private class FailingUnitOfWork : IGenericUnitOfWork
        {
            /// <summary>
            /// Each Save dequeues and throws the next queued exception while any remain, and
            /// otherwise returns 1. The counters record Save and Dispose calls.
            /// </summary>
            public Queue<Exception> Failures = new Queue<Exception>();
            public int Saves;
            public int Disposals;

            /// <summary>
            /// Members the save tests never reach return null.
            /// </summary>
            public IGenericRepository<T> RepositoryFor<T>() where T : class => null;

            public int Save()
            {
                Saves++;
                if (Failures.Count > 0)
                {
                    throw Failures.Dequeue();
                }

                return 1;
            }

            public IDbSet<T> Set<T>() where T : class => null;

            public IGenericTransaction BeginTransaction() => null;

            public void Dispose() => Disposals++;
        }

        [Fact]
        public void A_business_exception_is_retried_once_and_then_given_as_it_is()
        {
            var unitOfWork = new FailingUnitOfWork();
            var templates = new TemplateBll(unitOfWork);
            // With one BLLException queued, the first Save throws and the retry succeeds. Save
            // therefore returns 1 after two calls.
            unitOfWork.Failures.Enqueue(new BLLException("busy"));

            Assert.Equal(1, templates.Save());
            Assert.Equal(2, unitOfWork.Saves);

            unitOfWork.Failures.Enqueue(new BLLException("busy"));
            unitOfWork.Failures.Enqueue(new BLLException("still busy"));
            // With two queued, the retry fails too, and the second exception is thrown unchanged.
            Assert.Equal("still busy", Assert.Throws<BLLException>(() => templates.Save()).Message);

            unitOfWork.Failures.Enqueue(new DbUpdateException("outer", new InvalidOperationException("cause")));
            // A DbUpdateException is not retried. It becomes an ArgumentException carrying the
            // inner exception's message, so the call count reaches 5 (2 + 2 + 1).
            Assert.Equal("cause", Assert.Throws<ArgumentException>(() => templates.Save()).Message);
            Assert.Equal(5, unitOfWork.Saves);

            templates.Dispose();
            // A second Dispose does not dispose the unit of work again.
            templates.Dispose();
            Assert.Equal(1, unitOfWork.Disposals);
        }
    }
}
