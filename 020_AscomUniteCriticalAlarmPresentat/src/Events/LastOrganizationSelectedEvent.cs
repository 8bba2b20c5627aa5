/*
 * MEF-exported LastEvent over OrganizationSelectedEvent, built from the injected event aggregator.
 * The Shared creation policy gives every importer in a container the same instance.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Events
{
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class LastOrganizationSelectedEvent : LastEvent<OrganizationSelectedEvent, OrganizationWithParentLightModel>
  {
    [ImportingConstructor]
    public LastOrganizationSelectedEvent(IEventAggregator eventAggregator)
      : base(eventAggregator)
    {
    }
  }
}
