/*
 * Declares a Prism event whose payload is the selected integration's data contract.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Prism.Events;

namespace Ascom.Unite.Presentation.Events
{
    public class IntegrationSelectedEvent : PubSubEvent<IntegrationDataContract>
    {
    }
}
