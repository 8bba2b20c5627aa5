/*
 * Declares a Prism event whose payload is an admin plugin.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Interfaces;
using Prism.Events;

namespace Ascom.Unite.Presentation.Events
{
    public class PluginDirtyChangedEvent : PubSubEvent<IUniteAdminPlugin>
    {
    }
}
