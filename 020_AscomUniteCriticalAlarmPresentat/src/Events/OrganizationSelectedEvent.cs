/*
 * Prism pub-sub event whose payload is an OrganizationWithParentLightModel.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Events
{
  public class OrganizationSelectedEvent : PubSubEvent<OrganizationWithParentLightModel> { }
}
