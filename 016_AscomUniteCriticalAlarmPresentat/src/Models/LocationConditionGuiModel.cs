/*
 * Bindable condition record for a location, holding condition, location and integration ids, an
 * event value, two enabled flags and a set of enabled event kinds. Each scalar setter raises a
 * change notification through TimestampModel, even when the value is unchanged.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class LocationConditionGuiModel : TimestampModel
    {
        private int id;
        private string eventValue;
        private readonly ObservableCollection<EnabledEventKindGuiModel> eventKinds = new ObservableCollection<EnabledEventKindGuiModel>();
        private bool enabled;
        private int locationId;
        /// <summary>
        /// Starts true, whereas the field behind IsEnabled starts false.
        /// </summary>
        private bool isEnabledLocationConditions = true;
        private int integrationId;

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int LocationId
        {
            get => locationId;
            set
            {
                locationId = value;
                OnPropertyChanged(() => LocationId);
            }
        }

        public string EventValue
        {
            get => eventValue;
            set
            {
                // Trims only when the value differs from the stored one, and null stays null. For
                // example, stored "Call" and incoming " Call " differ, so "Call" is stored.
                // Notification fires in both cases.
                if (value != eventValue)
                {
                    eventValue = value?.Trim();
                }

                OnPropertyChanged(() => EventValue);
            }
        }

        public int IntegrationId
        {
            get => integrationId;
            set
            {
                integrationId = value;
                OnPropertyChanged(() => IntegrationId);
            }
        }

        public bool IsEnabled
        {
            get => enabled;
            set
            {
                enabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        public bool IsEnabledLocationConditions
        {
            get => isEnabledLocationConditions;
            set
            {
                isEnabledLocationConditions = value;
                OnPropertyChanged(() => IsEnabledLocationConditions);
            }
        }

        public ICollection<EnabledEventKindGuiModel> EventKinds
        {
            get => eventKinds;
            set
            {
                // Refills the same readonly collection, so bindings keep one instance and see
                // collection changes. This setter raises no property notification.
                eventKinds.Clear();
                eventKinds.AddRange(value);
            }
        }
    }
}
