/*
 * Prism pub-sub event publishing the OrganizationModel removed from an integration.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class OrganizationRemovedFromIntegrationEvent : PubSubEvent<OrganizationModel>
    {
    }
}
