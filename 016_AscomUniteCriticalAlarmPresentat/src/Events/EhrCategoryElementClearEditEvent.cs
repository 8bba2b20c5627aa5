/*
 * Prism pub-sub message that delivers one EhrCategoryViewModel instance to its subscribers.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    public class EhrCategoryElementClearEditEvent : PubSubEvent<EhrCategoryViewModel>
    {
    }
}
