/*
 * Prism pub-sub message handing an EhrCategoryViewModel instance to its subscribers.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    public class EhrMappingChangeEvent : PubSubEvent<EhrCategoryViewModel>
    {
    }
}
