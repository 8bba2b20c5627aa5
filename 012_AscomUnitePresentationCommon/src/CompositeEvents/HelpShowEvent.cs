/*
 * Prism pub-sub event whose payload is a single boolean flag.
 */
using Prism.Events;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class HelpShowEvent : PubSubEvent<bool>
    {
    }
}
