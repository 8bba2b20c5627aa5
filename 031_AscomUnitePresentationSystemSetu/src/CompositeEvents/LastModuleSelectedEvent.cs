/*
 * Exports one shared MEF instance that ties ModuleSelectedEvent to ModuleModel through LastEvent,
 * passing the imported event aggregator to the base constructor.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.SystemSetup.CompositeEvents
{
    /// <inheritdoc />
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LastModuleSelectedEvent : LastEvent<ModuleSelectedEvent, ModuleModel>
    {
        [ImportingConstructor]
        public LastModuleSelectedEvent(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }
    }
}
