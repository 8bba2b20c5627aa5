/*
 * Prism event carrying an OrganizationExModel; LastUnitExSetupEvent is built over it.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class UnitExSetupEvent : PubSubEvent<OrganizationExModel>
    {
    }
}
