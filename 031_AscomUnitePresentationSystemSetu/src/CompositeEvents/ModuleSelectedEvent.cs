using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.SystemSetup.CompositeEvents
{
    /// <inheritdoc />
    public class ModuleSelectedEvent : PubSubEvent<ModuleModel>
    {
    }
}
