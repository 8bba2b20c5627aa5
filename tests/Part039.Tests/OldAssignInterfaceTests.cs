using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Ascom.Unite.Assign.OldAssignInterface;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation.Common;
using Xunit;

namespace Part039.Tests
{
    /// <summary>
    /// The older interface's catalog, as its bootstrapper builds it. Each region of its shell creates
    /// the AutoPopulateExportedViewsBehavior the bootstrapper registers through the container, and the
    /// behavior fills the first screen with the exported views: 037's unit selector
    /// (OrganizationSelectorRegion) and 022's widget (ApplicationWidgetRegion). The behavior and the
    /// views import WPF controls, which Mono cannot load, so the catalog's assemblies are compared.
    /// </summary>
    public class OldAssignInterfaceTests
    {
        [Fact]
        public void TheCatalogHoldsTheRegionBehaviorAndTheFirstScreensViews()
        {
            var assemblies = new Bootstrapper().CatalogAssemblies();

            Assert.Contains(typeof(AutoPopulateExportedViewsBehavior).Assembly, assemblies);
            Assert.Contains(typeof(OrganizationSelectorViewModel).Assembly, assemblies);
            Assert.Contains(typeof(PatientAssignmentModule).Assembly, assemblies);
        }

        private class Bootstrapper : OldAssignBootStrapper
        {
            public Assembly[] CatalogAssemblies()
            {
                AggregateCatalog = new AggregateCatalog();
                ConfigureAggregateCatalog();
                return AggregateCatalog.Catalogs.OfType<AssemblyCatalog>().Select(catalog => catalog.Assembly).ToArray();
            }
        }
    }
}
