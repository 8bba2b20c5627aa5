/*
 * Declares Prism events about integrations: whether an integration can be added, which one was
 * added or removed, and a busy flag tied to a name.
 */
using Ascom.Unite.Services.DataContracts;
using Prism.Events;

namespace Ascom.Unite.Presentation.Events
{
    public class IntegrationCanAddUpdatedEvent : PubSubEvent<bool>
    {
    }

    public class IntegrationAddedEvent : PubSubEvent<IntegrationDataContract>
    {
    }

    public class IntegrationRemovedEvent : PubSubEvent<IntegrationDataContract>
    {
    }

    public class IntegrationIsBusyNamedEventArgs
    {
        public string Name { get; set; }
        public bool IsBusy { get; set; }
    }

    public class IntegrationIsBusyNamedEvent : PubSubEvent<IntegrationIsBusyNamedEventArgs>
    {
    }
}
