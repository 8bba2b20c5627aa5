/*
 * Shared MEF export of LastEvent bound to UnitSetupEvent and its OrganizationModel payload, built
 * from the injected event aggregator.
 */
using System.ComponentModel.Composition;
using Prism.Events;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    /// <summary>
    /// Shared creation policy gives one instance per container, so every importer receives the same
    /// object.
    /// </summary>
    [Export]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public class LastUnitSetupEvent : LastEvent<UnitSetupEvent, OrganizationModel>
    {
        [ImportingConstructor]
        public LastUnitSetupEvent(IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
        }
    }
}
