using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Events
{
  /// <summary>
  /// Prism pub-sub event whose payload is a WorkShiftModel passed to Publish.
  /// </summary>
  public class ActiveWorkshiftChangedEvent : PubSubEvent<WorkShiftModel> { }
}
