/*
 * Tests plugin loading and audit switching on Context, using the offline EF setup from
 * ContextModelTests. The seed and auditing tests read the shared DoNotAudit flag, so the class
 * sits in a collection that runs without parallelization.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using Ascom.Unite.Services.Data;
using Ascom.Unite.Services.Data.DataPopulation;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Xunit;

namespace Part035.Tests
{
    /// <summary>A data-link plugin built, as plugins may be, on an abstract base class.</summary>
    public abstract class DataLinkPluginBase : IDataLinkPlugin
    {
        public void DeleteObject(string foreignObjectType, string foreignId)
        {
        }
    }

    /// <summary>
    /// The metadata value matches the ApplicationIdentifier of the Application the test passes to
    /// LoadPlugin.
    /// </summary>
    [ExportMetadata("ApplicationIdentifier", "4f1c2a57-2d0e-4b8e-9a51-0c3f9e6d7a11")]
    public class DerivedDataLinkPlugin : DataLinkPluginBase
    {
    }

    /// <summary>Context.DoNotAudit is static, so these run alone.</summary>
    [CollectionDefinition(nameof(ContextPluginAndSeedTests), DisableParallelization = true)]
    public class ContextPluginAndSeedCollection
    {
    }

    [Collection(nameof(ContextPluginAndSeedTests))]
    public class ContextPluginAndSeedTests
    {
        [Fact]
        public void PluginOnAnAbstractBaseIsFoundInItsDll()
        {
            using (var context = ContextModelTests.CreateOfflineContext())
            {
                var application = new Application { ApplicationIdentifier = new Guid("4f1c2a57-2d0e-4b8e-9a51-0c3f9e6d7a11"), DataLinkPluginFolder = "plugins" };
                // LoadPlugin is non-public and takes the candidate DLL files and the application,
                // so it is called by reflection.
                var loadPlugin = typeof(Context).GetMethod("LoadPlugin", BindingFlags.Instance | BindingFlags.NonPublic);

                // The only file offered is this test assembly, which holds both the abstract base
                // and the derived class; the concrete one must be returned.
                var plugin = loadPlugin.Invoke(context, new object[] { new[] { new FileInfo(typeof(DerivedDataLinkPlugin).Assembly.Location) }, application });

                Assert.Equal(typeof(DerivedDataLinkPlugin).FullName, plugin.GetType().FullName);
            }
        }

        [Fact]
        public void FailedSeedTurnsAuditingBackOn()
        {
            ContextModelTests.CreateOfflineContext().Dispose();

            // The unknown connection keyword makes the seed fail; any exception type is accepted.
            Assert.ThrowsAny<Exception>(() => ContextSeeder.Seed("Data Source=localhost;Initial Catalog=Unite;No Such Keyword=1"));

            Assert.False(Context.DoNotAudit);
        }

        [Fact]
        public void ContextWithAuditingOffLeavesOtherContextsAudited()
        {
            ContextModelTests.CreateOfflineContext().Dispose();

            using (var audited = new Context("Data Source=localhost;Initial Catalog=Unite;Connect Timeout=1", false))
            using (new Context("Data Source=localhost;Initial Catalog=Unite;Connect Timeout=1", true))
            {
                var deleted = new NumberPlan { Id = 5 };
                audited.NumberPlans.Attach(deleted);
                audited.NumberPlans.Remove(deleted);

                // The save fails with no server, but one audit entry must already sit in the
                // audited context's local ConfigAudit set, so the second context's argument did
                // not switch auditing off for it.
                Assert.ThrowsAny<Exception>(() => audited.SaveChanges());

                Assert.Single(audited.ConfigAudit.Local);
            }
        }
    }
}
