using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Common;
using Prism.Events;
using Prism.Mef;
using Prism.Regions;

namespace Ascom.Unite.Assign.OldAssignInterface
{
    /// <summary>
    /// Prism bootstrapper of the older assign interface: composes it with MEF and builds its shell,
    /// which the shell view model places in its main area.
    /// </summary>
    public class OldAssignBootStrapper : MefBootstrapper
    {
        public DependencyObject TheShell => this.Shell;

        protected override void ConfigureAggregateCatalog()
        {
            // This assembly and the events the older interface publishes and listens to.
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(OldAssignBootStrapper).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(LastOrganizationSelectedEvent).Assembly));

            // Application registration (headers, help) the modules register with.
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ApplicationRegistration).Assembly));

            // The region behavior registered below, which fills the shell's regions, and the unit
            // events beside it.
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.Presentation.Common.CompositeEvents.LastUnitSetupEvent).Assembly));

            // The older assign screens: patient assignment, manage staff, and the shells and
            // selectors (unit, work shift) they navigate to.
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.PatientAssignmentModule).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.ViewModels.ManageStaffViewModel).Assembly));
            AggregateCatalog.Catalogs.Add(new AssemblyCatalog(typeof(Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.PatientAssignmentShellViewModel).Assembly));
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();

            // Constructed so that they subscribe to the organization and site selections before
            // they are published; screens built later read the last selection from them.
            this.Container.GetExportedValue<LastOrganizationSelectedEvent>();
            this.Container.GetExportedValue<Ascom.Unite.Presentation.Events.LastSiteSelectedEvent>();
        }

        protected override IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            var regionBehaviors = base.ConfigureDefaultRegionBehaviors();

            // Lets regions fill themselves with views exported through MEF.
            regionBehaviors.AddIfMissing("AutoPopulateExportedViewsBehavior", typeof(AutoPopulateExportedViewsBehavior));

            return regionBehaviors;
        }

        protected override DependencyObject CreateShell()
        {
            return new OldMainShellUserControl(this.Container.GetExportedValue<IEventAggregator>());
        }
    }
}
