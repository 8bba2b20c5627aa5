/*
 * Models a location node for binding. Scalar setters store the value and then call
 * OnPropertyChanged. Locations and Organizations are fixed ObservableCollections that are refilled
 * in place. Locations holds child LocationModel objects, so instances form a tree next to the
 * numeric ParentId. Most backing fields are protected and so are visible to subclasses.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq.Expressions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class LocationModel : TimestampModel
    {
        private readonly ObservableCollection<LocationModel> locations = new ObservableCollection<LocationModel>();
        private readonly ObservableCollection<OrganizationModel> organizations = new ObservableCollection<OrganizationModel>();
        /// <summary>
        /// A subclass that writes these protected fields directly skips OnPropertyChanged, because
        /// only the property setters raise it.
        /// </summary>
        protected string comment;
        protected string externalIdentifier;
        protected int id;
        protected string name;
        protected int parentId;
        protected SiteModel site;
        protected LocationKindModel kind;
        protected string shortName;
        protected OrganizationModel primaryOrganization;
        protected OrganizationModel currentOrganization;
        protected bool hasTaskSupport;
        /// <summary>
        /// Unlike the fields above, this one is private, so subclasses reach it only through
        /// IsSyncedFromAup.
        /// </summary>
        private bool isSyncedFromAup;

        public string Comment
        {
            get => comment;
            set
            {
                comment = value;
                OnPropertyChanged(() => Comment);
            }
        }

        public string ExternalIdentifier
        {
            get => externalIdentifier;
            set
            {
                externalIdentifier = value;
                OnPropertyChanged(() => ExternalIdentifier);
            }
        }

        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public string ShortName
        {
            get => shortName;
            set
            {
                shortName = value;
                OnPropertyChanged(() => ShortName);
            }
        }

        /// <summary>
        /// ParentId is an independent number. Setting it does not move this object into another
        /// parent's Locations, and adding a child to Locations does not set that child's ParentId.
        /// </summary>
        public int ParentId
        {
            get => parentId;
            set
            {
                parentId = value;
                OnPropertyChanged(() => ParentId);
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

        public LocationKindModel Kind
        {
            get => kind;
            set
            {
                kind = value;
                OnPropertyChanged(() => Kind);
            }
        }

        public bool IsSyncedFromAup
        {
            get => isSyncedFromAup;
            set
            {
                isSyncedFromAup = value;
                OnPropertyChanged(() => IsSyncedFromAup);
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

        public ICollection<LocationModel> Locations
        {
            get => locations;
            set
            {
                // Self-assignment returns early because Clear would otherwise empty the source
                // before ForEach copies from it. Items from a different collection are added by
                // reference. Whoever holds the returned collection keeps seeing the current
                // contents. No notification is raised for the property itself, only the
                // collection's own Clear and Add events.
                if (Equals(value, locations)) return;

                locations.Clear();
                value.ForEach(model => locations.Add(model));
            }
        }

        public ICollection<OrganizationModel> Organizations
        {
            get => organizations;
            set
            {
                // The same replace-in-place rule as Locations applies here, to the organization
                // list.
                if (Equals(value, organizations)) return;

                organizations.Clear();
                value.ForEach(model => organizations.Add(model));
            }
        }

        public bool HasTaskSupport
        {
            get => hasTaskSupport;
            set
            {
                // Unlike the other setters, this one skips both the store and the notification
                // when the value is unchanged.
                if (value == hasTaskSupport) return;

                hasTaskSupport = value;
                OnPropertyChanged(() => HasTaskSupport);
            }
        }

        public override string ToString()
        {
            // InvariantCulture keeps number formatting fixed. Kind is written through its own
            // ToString, and a null Name or Kind gives an empty slot. For Id 7 and Name "Ward A"
            // the text begins "Id: 7, name:Ward A, kind: ".
            return string.Format(CultureInfo.InvariantCulture, "Id: {0}, name:{1}, kind: {2}", Id, Name, Kind);
        }
    }
}
