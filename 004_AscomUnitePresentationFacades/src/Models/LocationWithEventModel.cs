/*
 * Models a location tree that also carries EventLiteModel items on each node, and converts it into
 * a plain LocationModel tree. Scalar setters store the value and call OnPropertyChanged. The
 * Events and Locations collections are fixed instances that are refilled in place. Convert walks
 * Locations recursively and builds one LocationModel per node.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class LocationWithEventModel : TimestampModel
    {
        private readonly ObservableCollection<EventLiteModel> events = new ObservableCollection<EventLiteModel>();
        private readonly ObservableCollection<LocationWithEventModel> locations = new ObservableCollection<LocationWithEventModel>();
        private int id;
        private int parentId;
        private string name;
        private string comment;
        private LocationKindModel kind;
        private SiteModel site;
        private OrganizationModel primaryOrganization;
        private OrganizationModel currentOrganization;

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int ParentId
        {
            get => parentId;
            set
            {
                parentId = value;
                OnPropertyChanged(() => ParentId);
            }
        }

        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public string Comment
        {
            get => comment;
            set
            {
                comment = value;
                OnPropertyChanged(() => Comment);
            }
        }

        public LocationKindModel Kind
        {
            get => kind;
            set
            {
                kind = value;
                OnPropertyChanged(() => Kind);
            }
        }

        public SiteModel Site
        {
            get => site;
            set
            {
                site = value;
                OnPropertyChanged(() => Site);
            }
        }

        public ICollection<EventLiteModel> Events
        {
            get => events;
            set
            {
                // Self-assignment must return here, because Clear would empty the source before
                // ForEach copies from it. Items are added by reference, so the same EventLiteModel
                // objects are shared with the source.
                if (Equals(value, events)) return;

                events.Clear();
                value.ForEach(model => events.Add(model));
            }
        }

        public ICollection<LocationWithEventModel> Locations
        {
            get => locations;
            set
            {
                // The child list has the same guard, and the children added here are the ones
                // Convert later walks.
                if (Equals(value, locations)) return;

                locations.Clear();
                value.ForEach(model => locations.Add(model));
            }
        }

        public OrganizationModel PrimaryOrganization
        {
            get => primaryOrganization;
            set
            {
                primaryOrganization = value;
                OnPropertyChanged(() => PrimaryOrganization);
            }
        }

        public OrganizationModel CurrentOrganization
        {
            get => currentOrganization;
            set
            {
                currentOrganization = value;
                OnPropertyChanged(() => CurrentOrganization);
            }
        }

        /// <summary>
        /// Builds a LocationModel from the fields copied in the initializer, reading the backing
        /// fields directly, and then converts each child the same way. Events and Site are not
        /// carried over. The organization and kind objects are shared by reference, not cloned.
        /// </summary>
        public LocationModel Convert()
        {
            // Timestamp comes from the TimestampModel base property, because this class has no
            // field of its own for it.
            LocationModel model = new LocationModel
            {
                Id = id,
                Comment = comment,
                Kind = kind,
                Name = name,
                ParentId = parentId,
                Timestamp = Timestamp,
                PrimaryOrganization = primaryOrganization,
                CurrentOrganization = currentOrganization
            };

            // Each child is converted first and then appended, so order is kept. A root with two
            // children that each have one child gives five LocationModel objects. The add goes
            // straight into the new model's collection, so its setter and self-assignment guard
            // are not involved.
            foreach (LocationWithEventModel locationModel in locations) model.Locations.Add(locationModel.Convert());

            return model;
        }
    }
}
