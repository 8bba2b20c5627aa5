/*
 * Bindable pairing of an event kind with an enabled flag. Each setter stores its value and then
 * raises change notification for that property, with no validation or equality check.
 */
using Prism.Mvvm;

using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class EnabledEventKindGuiModel : BindableBase
    {
        private bool isEnabled;
        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        private EventKindModel eventKind;

        public EventKindModel EventKind
        {
            get => eventKind;
            set
            {
                eventKind = value;
                OnPropertyChanged(() => EventKind);
            }
        }
    }
}
