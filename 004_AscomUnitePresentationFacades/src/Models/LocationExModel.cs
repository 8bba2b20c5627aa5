/*
 * Extends LocationModel with a CustomKind string and its own child list typed as LocationExModel,
 * whose contents are replaced in place on assignment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class LocationExModel : LocationModel
    {
        private readonly ObservableCollection<LocationExModel> locations = new ObservableCollection<LocationExModel>();
        private string customKind;

        /// <summary>
        /// The new keyword hides the base Locations. Code that holds this object as a LocationModel
        /// reads the base list, not this one, so the two lists can differ.
        /// </summary>
        public new ICollection<LocationExModel> Locations
        {
            get => locations;
            set
            {
                if (Equals(value, locations)) return;

                locations.Clear();
                value.ForEach(model => locations.Add(model));
            }
        }

        public string CustomKind
        {
            get => customKind;
            set
            {
                customKind = value;
                OnPropertyChanged(() => CustomKind);
            }
        }
    }
}
