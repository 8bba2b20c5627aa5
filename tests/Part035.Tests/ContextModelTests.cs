/*
 * Builds the Entity Framework model of Context for SQL Server without a database and checks its
 * store schemas, entity count, dependency lookups and audit decisions. CreateOfflineContext
 * installs the offline configuration before Context's static constructor runs, and the other test
 * classes here reuse it for the same setup. Metadata is read from the MetadataWorkspace, where
 * SSpace holds store tables and CSpace holds conceptual entities.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Runtime.CompilerServices;
using Ascom.Unite.Services.Data;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.Data.Repositories;
using Xunit;

namespace Part035.Tests
{
    /// <summary>
    /// Test configuration: the SQL Server provider with a fixed manifest token, so the model is
    /// built without opening a connection.
    /// </summary>
    public class OfflineSqlServerConfiguration : DbConfiguration
    {
        public OfflineSqlServerConfiguration()
        {
            SetProviderServices(SqlProviderServices.ProviderInvariantName, SqlProviderServices.Instance);
            SetManifestTokenResolver(new FixedManifestTokenResolver());
        }

        private class FixedManifestTokenResolver : IManifestTokenResolver
        {
            /// <summary>
            /// Ignores the connection and returns the same token every time.
            /// </summary>
            public string ResolveManifestToken(System.Data.Common.DbConnection connection) => "2008";
        }
    }

    public class ContextModelTests
    {
        internal static Context CreateOfflineContext()
        {
            DbConfiguration.SetConfiguration(new OfflineSqlServerConfiguration());
            // Forces Context's static constructor to run after the configuration is set, so any EF
            // work it does sees the offline provider.
            RuntimeHelpers.RunClassConstructor(typeof(Context).TypeHandle);
            // A null initializer stops EF from checking or creating the database on first use.
            Database.SetInitializer<Context>(null);
            return new Context("Data Source=localhost;Initial Catalog=Unite;Integrated Security=True", false);
        }

        [Fact]
        public void ModelBuildsForSqlServerWithSchemasAndRelations()
        {
            using (var context = CreateOfflineContext())
            {
                var workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
                // Maps store set names to schemas; ToDictionary throws on a duplicate name.
                var storeSets = workspace.GetItems<EntityContainer>(DataSpace.SSpace).Single().BaseEntitySets.ToDictionary(set => set.Name, set => set.Schema);

                Assert.Equal("Platform", storeSets["Location"]);
                Assert.Equal("StaffAllocation", storeSets["Zone"]);
                // A lower bound, so new entities keep the test passing while a lost set of
                // mappings fails it.
                Assert.True(workspace.GetItems<EntityType>(DataSpace.CSpace).Count >= 140);

                Assert.Contains(typeof(Organization), DependencyHelper.GetDependencies<Location>(context));
                Assert.Contains(typeof(ZoneLocation), DependencyHelper.GetDependencies<Zone>(context));
            }
        }

        [Fact]
        public void AddedAndDeletedEntriesAreAudited()
        {
            using (var context = CreateOfflineContext())
            {
                var added = context.NumberPlans.Add(new NumberPlan());
                var deleted = new NumberPlan { Id = 5 };
                // Attach before Remove so the plan is tracked and becomes Deleted; EF throws when
                // removing an untracked entity.
                context.NumberPlans.Attach(deleted);
                context.NumberPlans.Remove(deleted);

                // SkipAudit must return false for both the Added and the Deleted entry.
                Assert.False(context.SkipAudit(context.Entry(added)));
                Assert.False(context.SkipAudit(context.Entry(deleted)));
            }
        }

        /// <summary>
        /// Tables (and join tables) the migrations and StoredProcedureHelper's SQL put in
        /// StaffAllocation.
        /// </summary>
        [Theory]
        [InlineData("AssignmentAreas")]
        [InlineData("AssignmentAreaOrganizations")]
        [InlineData("Integrations")]
        [InlineData("IntegrationOrganizations")]
        [InlineData("UserAssignments")]
        [InlineData("IntegrationTemplates")]
        [InlineData("IntegrationTemplateTemplateLocationKinds")]
        [InlineData("EventElements")]
        [InlineData("EventLevels")]
        [InlineData("EventAssignmentTemplates")]
        [InlineData("EventConditionTemplates")]
        [InlineData("TemplateLocationKinds")]
        public void TableIsWhereTheMigrationsPutIt(string table)
        {
            using (var context = CreateOfflineContext())
            {
                var workspace = ((IObjectContextAdapter)context).ObjectContext.MetadataWorkspace;
                var storeSets = workspace.GetItems<EntityContainer>(DataSpace.SSpace).Single().BaseEntitySets;

                // Table falls back to Name when unset; Single fails unless exactly one set uses
                // the table.
                Assert.Equal("StaffAllocation", storeSets.Single(set => (set.Table ?? set.Name) == table).Schema);
            }
        }
    }
}
