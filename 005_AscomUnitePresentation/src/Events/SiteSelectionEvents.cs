/*
 * Declares Prism events for selecting a location by int id, a site and a server endpoint. The
 * cache facade takes its CurrentSite from SiteSelectedEvent.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.Events
{
    public class LocationSelectedEvent : PubSubEvent<int>
    {
    }

    public class SiteSelectedEvent : PubSubEvent<SiteModel>
    {
    }

    public class ServerEndpointSelectedEvent : PubSubEvent<ServerEndpointModel>
    {
    }
}
