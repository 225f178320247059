// Stands in for the SQL Server database (part of the in-memory unit of work): reads the keys,
// identity columns and relationships that WorkTrackerContext configures, so that the in-memory
// rows follow the same model as the database's tables.
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Reflection;
using Elnetro.WorkTracker.DAL.DB;

namespace Elnetro.WorkTracker.Stubs
{
    internal class EntityInfo
    {
        public Type Type;
        public PropertyInfo[] Keys;
        public bool IdentityKey;
        public PropertyInfo[] Scalars;
        public List<NavigationInfo> Navigations = new List<NavigationInfo>();
    }

    internal class NavigationInfo
    {
        public PropertyInfo Property;
        public bool IsCollection;
        public RelationInfo Relation;
        /// <summary>
        /// The navigation that leads back, or null.
        /// </summary>
        public NavigationInfo Inverse;
    }

    /// <summary>
    /// A relationship between two entity types. With a foreign key, Principal owns the key and
    /// Dependent holds ForeignKey; without one (many-to-many), the two are just its two ends.
    /// </summary>
    internal class RelationInfo
    {
        public EntityInfo Principal;
        public EntityInfo Dependent;
        public PropertyInfo[] ForeignKey;
        public NavigationInfo PrincipalNavigation;
        public NavigationInfo DependentNavigation;
        public bool Required;
        public bool Cascade;
    }

    internal class StoreModel
    {
        private const string ClrTypeAnnotation = "http://schemas.microsoft.com/ado/2013/11/edm/customannotation:ClrType";
        private const string StoreGeneratedAnnotation = "http://schemas.microsoft.com/ado/2009/02/edm/annotation:StoreGeneratedPattern";

        public readonly Dictionary<Type, EntityInfo> Entities = new Dictionary<Type, EntityInfo>();
        public readonly List<RelationInfo> Relations = new List<RelationInfo>();

        public EntityInfo For(Type type)
        {
            return type != null && Entities.TryGetValue(type, out var info) ? info : null;
        }

        /// <summary>
        /// Builds WorkTrackerContext's conceptual model for SQL Server without a connection.
        /// </summary>
        public static StoreModel Read()
        {
            var model = new ModelReader().Build().ConceptualModel;
            var store = new StoreModel();
            var types = new Dictionary<EntityType, EntityInfo>();
            foreach (var entityType in model.EntityTypes)
            {
                var clrType = (Type)entityType.MetadataProperties.First(p => p.Name == ClrTypeAnnotation).Value;
                var info = new EntityInfo
                {
                    Type = clrType,
                    Keys = entityType.KeyProperties.Select(k => clrType.GetProperty(k.Name)).ToArray(),
                    IdentityKey = entityType.KeyProperties.Count == 1 && entityType.KeyProperties[0].MetadataProperties
                        .Any(p => p.Name == StoreGeneratedAnnotation && (string)p.Value == "Identity"),
                    Scalars = entityType.Properties.Select(p => clrType.GetProperty(p.Name)).ToArray()
                };
                types.Add(entityType, info);
                store.Entities.Add(clrType, info);
            }

            foreach (var association in model.AssociationTypes)
            {
                var constraint = association.Constraint;
                var principalEnd = constraint?.FromRole ?? association.AssociationEndMembers[0];
                var dependentEnd = constraint?.ToRole ?? association.AssociationEndMembers[1];
                var relation = new RelationInfo
                {
                    Principal = types[principalEnd.GetEntityType()],
                    Dependent = types[dependentEnd.GetEntityType()],
                    Required = constraint != null && principalEnd.RelationshipMultiplicity == RelationshipMultiplicity.One,
                    Cascade = principalEnd.DeleteBehavior == OperationAction.Cascade
                };
                relation.ForeignKey = constraint?.ToProperties.Select(p => relation.Dependent.Type.GetProperty(p.Name)).ToArray();
                relation.PrincipalNavigation = Navigation(relation, relation.Principal, principalEnd);
                relation.DependentNavigation = Navigation(relation, relation.Dependent, dependentEnd);
                if (relation.PrincipalNavigation != null)
                {
                    relation.PrincipalNavigation.Inverse = relation.DependentNavigation;
                }

                if (relation.DependentNavigation != null)
                {
                    relation.DependentNavigation.Inverse = relation.PrincipalNavigation;
                }

                store.Relations.Add(relation);
            }

            return store;
        }

        private static NavigationInfo Navigation(RelationInfo relation, EntityInfo owner, RelationshipEndMember fromEnd)
        {
            var navigation = fromEnd.GetEntityType().NavigationProperties.FirstOrDefault(n => n.FromEndMember == fromEnd);
            if (navigation == null)
            {
                return null;
            }

            var info = new NavigationInfo
            {
                Property = owner.Type.GetProperty(navigation.Name),
                IsCollection = navigation.ToEndMember.RelationshipMultiplicity == RelationshipMultiplicity.Many,
                Relation = relation
            };
            owner.Navigations.Add(info);
            return info;
        }

        /// <summary>
        /// Applies WorkTrackerContext's own configuration to a model builder.
        /// </summary>
        private class ModelReader : WorkTrackerContext
        {
            public DbModel Build()
            {
                var builder = new DbModelBuilder();
                OnModelCreating(builder);
                // The provider manifest token is fixed at "2008" here. Entity Framework normally
                // asks the server for its version over the connection and builds the model for
                // that version.
                return builder.Build(new DbProviderInfo("System.Data.SqlClient", "2008"));
            }
        }
    }
}
