/*
 * Prism pub-sub event signalling a license status change with a boolean payload.
 */
using Prism.Events;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class LicenseStatusChangedEvent : PubSubEvent<bool>
    {
    }
}
