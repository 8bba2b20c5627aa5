/*
 * Remembers the latest payload of a Prism event so it can be read later on demand. LastEvent
 * subscribes in its constructor and overwrites Payload on each publish. Both exported parts are
 * shared, so one container instance keeps the last endpoint and site.
 */
using System.ComponentModel.Composition;
using Prism.Events;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Events
{
    public class LastEvent<TEvent, TPayload>
        where TEvent : PubSubEvent<TPayload>, new()
    {
        public LastEvent(IEventAggregator eventAggregator)
        {
            eventAggregator.GetEvent<TEvent>().Subscribe(Action);
        }

        /// <summary>
        /// Stays at its default until the first publish after construction; earlier publishes are
        /// not seen.
        /// </summary>
        public virtual TPayload Payload { get; protected set; }

        public void Action(TPayload payload)
        {
            Payload = payload;
        }
    }

    [Export]    
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LastServerEndpointSelectedEvent : LastEvent<ServerEndpointSelectedEvent, ServerEndpointModel>
    {
        [ImportingConstructor]
        public LastServerEndpointSelectedEvent(IEventAggregator eventAggregator) : base(eventAggregator)
        {
        }
    }

    [Export]    
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LastSiteSelectedEvent : LastEvent<SiteSelectedEvent, SiteModel>
    {
        [ImportingConstructor]
        public LastSiteSelectedEvent(IEventAggregator eventAggregator) : base(eventAggregator)
        { }
    }
}
