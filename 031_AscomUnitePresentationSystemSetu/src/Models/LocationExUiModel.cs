/*
 * Builds a tree of locations: each node holds its children in Locations and a back reference in
 * Parent. The constructor hooks the collection's change event, so any location added to Locations
 * gets its Parent set to the owning node. Contains walks the tree downward, matching by reference
 * identity.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Presentation.Extensions;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class LocationExUiModel: LocationUiModel
    {
        public LocationExUiModel()
        {
            Locations.CollectionChanged += LocationCollectionChanged;
        }

        public ObservableCollection<LocationExUiModel> Locations { get; } = new ObservableCollection<LocationExUiModel>();

        private LocationExUiModel parent;
        public LocationExUiModel Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
                this.OnPropertyChanged(() => Parent);
            }
        }
        private string customKind;
        public string CustomKind
        {
            get
            {
                return customKind;
            }
            set
            {
                customKind = value;
                this.OnPropertyChanged(() => CustomKind);
            }
        }

        /// <summary>
        /// Depth-first search that is true if model is this very instance or sits anywhere below
        /// it; a leaf returns false for any other model.
        /// </summary>
        public bool Contains(LocationExUiModel model)
        {
            if (ReferenceEquals(this, model))
            {
                return true;
            }

            return Locations.Any(child => child.Contains(model));
        }

        private void LocationCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Remove and Reset changes carry no new items, so the handler returns early and
            // removed locations keep their Parent value.
            if (args.NewItems == null)
            {
                return;
            }

            foreach (var location in args.NewItems.Cast<LocationExUiModel>())
            {
                location.Parent = this;
            }
        }
    }
}
