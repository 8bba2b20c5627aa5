/*
 * Composes the three last-selected event exports with one shared EventAggregator, and checks that
 * publishing an organization leaves it on the exported LastOrganizationSelectedEvent.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;
using Xunit;

namespace Part020.Tests
{
    public class LastSelectedEventTests
    {
        [Fact]
        public void TheSharedExportRemembersTheLastPublishedOrganization()
        {
            // The host catalogs this assembly (its view models need WPF, which Mono lacks, so only the exports here).
            var container = new CompositionContainer(new TypeCatalog(typeof(LastOrganizationSelectedEvent), typeof(LastAssignmentAreaSelectedEvent), typeof(LastWorkShiftSelectedEvent)));
            var eventAggregator = new EventAggregator();
            container.ComposeExportedValue<IEventAggregator>(eventAggregator);
            var last = container.GetExportedValue<LastOrganizationSelectedEvent>();
            var organization = new OrganizationWithParentLightModel();

            eventAggregator.GetEvent<OrganizationSelectedEvent>().Publish(organization);

            // A second request returns the same instance, so every importer shares the remembered
            // payload.
            Assert.Same(last, container.GetExportedValue<LastOrganizationSelectedEvent>());
            Assert.Same(organization, last.Payload);
        }
    }
}
