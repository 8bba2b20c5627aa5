/*
 * Declares a Prism event carrying a single bool payload.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.Events
{
    public class InfrastructureNavigationEvent : PubSubEvent<bool>
    {

    }
}
