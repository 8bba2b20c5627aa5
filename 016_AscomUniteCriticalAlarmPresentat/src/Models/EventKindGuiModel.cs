/*
 * Extends EventKindModel with IsSelected and IsIndeterminate. These are independent flags that
 * notify on every set, and nothing here keeps them consistent with each other.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class EventKindGuiModel : EventKindModel
    {
        private bool isSelected;
        private bool isIndeterminate;

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public bool IsIndeterminate
        {
            get => isIndeterminate;
            set
            {
                isIndeterminate = value;
                OnPropertyChanged(() => IsIndeterminate);
            }
        }
    }
}
