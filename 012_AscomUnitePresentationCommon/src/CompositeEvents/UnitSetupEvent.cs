/*
 * Prism event carrying an OrganizationModel; LastUnitSetupEvent is built over it.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class UnitSetupEvent : PubSubEvent<OrganizationModel>
    {
    }
}
