/*
 * Prism pub-sub message that hands a single bool to its subscribers.
 */
using Prism.Events;
 
namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    public class CheckDataChangeInEventMappingEvent : PubSubEvent<bool>
    {
    }
}
