/*
 * Prism pub-sub message carrying an EhrCategoryViewModel reference from publisher to subscribers.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Prism.Events;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events
{
    public class EhrCategoryElementEditEvent : PubSubEvent<EhrCategoryViewModel>
    {
    }
}
