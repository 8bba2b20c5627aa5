/*
 * Prism pub-sub event whose payload is a boolean sorted flag.
 */
using Prism.Events;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class TreeIsSortedEvent : PubSubEvent<bool>
    {
    }
}
