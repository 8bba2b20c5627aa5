/*
 * Prism pub-sub event whose payload is a single bool flag.
 */
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Events
{
  public class CriticalAlarmNavigatedToOrFromEvent : PubSubEvent<bool> { }
}
