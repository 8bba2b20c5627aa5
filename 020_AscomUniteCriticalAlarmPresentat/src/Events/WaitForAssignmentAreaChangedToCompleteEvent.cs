/*
 * Prism pub-sub event carrying WaitForUpdatesCompleteEventArgs: a source name and a finished flag.
 */
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Events
{
  public class WaitForAssignmentAreaChangedToCompleteEvent : PubSubEvent<WaitForUpdatesCompleteEventArgs>
  {
  }
}
