/*
 * Prism pub-sub event whose payload is a WorkShiftModel passed to Publish.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Events
{
  public class WorkShiftActivatedEvent : PubSubEvent<WorkShiftModel> { }
}
