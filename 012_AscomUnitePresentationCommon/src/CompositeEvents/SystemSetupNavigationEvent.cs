/*
 * Prism pub-sub event whose payload is a single string.
 */
using Prism.Events;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class SystemSetupNavigationEvent : PubSubEvent<string>
    {
    }
}
