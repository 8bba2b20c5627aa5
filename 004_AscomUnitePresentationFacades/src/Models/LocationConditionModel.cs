/*
 * Holds one location condition as a bindable object. Each scalar setter stores its value and then
 * calls OnPropertyChanged, even when the value is unchanged. EventKinds is one fixed
 * ObservableCollection whose contents are replaced on assignment, while the instance itself is
 * kept. Id, LocationId and IntegrationId are plain integers with no checks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class LocationConditionModel : TimestampModel
    {
        private readonly ObservableCollection<EventKindModel> eventKinds = new ObservableCollection<EventKindModel>();

        private int id;
        private string eventValue;

        private bool enabled;
        private int locationId;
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
                eventValue = value;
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

        public ICollection<EventKindModel> EventKinds
        {
            get => eventKinds;
            set
            {
                // Assigning the collection to itself has to stop here, because Clear would empty
                // it before ForEach copies from it, which would leave the list empty. Any other
                // collection is copied item by item, so the same EventKindModel objects are shared
                // with the source.
                if (Equals(value, eventKinds)) return;

                eventKinds.Clear();
                value.ForEach(model => eventKinds.Add(model));
            }
        }
    }
}
