/*
 * Prism pub-sub event with a string payload that also carries a help-control expanded state.
 */
using Prism.Events;
using Ascom.Unite.Presentation.Common.Controls;

namespace Ascom.Unite.Presentation.Common.CompositeEvents
{
    public class HelpClickedEvent : PubSubEvent<string>
    {
        public HelpControl.ExpandedState State { get; set; }
    }
}
