/*
 * Represents one node of an editable location tree for data binding. Each setter stores its value
 * and raises a change notification, and the children in Locations form the tree below the node.
 * Adding a child to Locations sets that child's Parent to this node through the CollectionChanged
 * handler attached in the constructor, so parent links follow from adding items. Removing a child
 * leaves its old Parent in place. Contains searches the subtree by reference. IsSwung and
 * FirstOrganizationName are computed on each read and raise no notification of their own.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class LocationUiModel : TimestampModel
    {
        private int id;
        private string name;
        private string comment;
        private string externalIdentifier;
        private string shortName;
        private SiteModel site;
        private LocationUiModel parent;
        private LocationKindModel locationKind;
        private OrganizationModel primaryOrganization;
        private OrganizationModel currentOrganization;
        private bool selected;
        private bool cut;
        private bool containsSelectedUnit;
        private bool isExpanded;
        private bool isSyncedFromAup;
        /// <summary>
        /// The collection is never replaced, so the handler subscribed once in the constructor
        /// stays attached for the node's lifetime.
        /// </summary>
        private readonly ObservableCollection<LocationUiModel> locations = new ObservableCollection<LocationUiModel>();
        private readonly ObservableCollection<OrganizationModel> organizations = new ObservableCollection<OrganizationModel>();
        private bool enabled = true;

        public LocationUiModel()
        {
            // Parent is assigned whenever items arrive through Add, Insert or Replace, because
            // those actions carry NewItems.
            Locations.CollectionChanged += LocationCollectionChanged;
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

        public string Name
        {
            get => name;
            set
            {
                // Trim removes surrounding spaces, so "  Ward A " is stored as "Ward A". A null
                // value makes Trim throw before anything is stored or raised.
                name = value.Trim();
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

        public string ExternalIdentifier
        {
            get => externalIdentifier;
            set
            {
                externalIdentifier = value;
                OnPropertyChanged(() => ExternalIdentifier);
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

        public SiteModel Site
        {
            get => site;
            set
            {
                site = value;
                OnPropertyChanged(() => Site);
            }
        }

        public LocationUiModel Parent
        {
            get => parent;
            set
            {
                parent = value;
                OnPropertyChanged(() => Parent);
            }
        }

        public LocationKindModel Kind
        {
            get => locationKind;
            set
            {
                locationKind = value;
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

        public bool IsSwung
        {
            // Compares organization Ids through null-conditional access. If both organizations are
            // null, the comparison is null against null and gives false. A primary with Id 3 and a
            // current with Id 5 gives true, as does a set primary with a null current. The setters
            // of PrimaryOrganization and CurrentOrganization raise only their own names.
            get => primaryOrganization?.Id != currentOrganization?.Id;
        }

        public bool IsSelected
        {
            get => selected;
            set
            {
                selected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public bool IsCut
        {
            get => cut;
            set
            {
                cut = value;
                OnPropertyChanged(() => IsCut);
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

        public ObservableCollection<LocationUiModel> Locations => locations;
        public ObservableCollection<OrganizationModel> Organizations => organizations;

        /// <summary>
        /// Read fresh on each access. It gives an empty string when there are no organizations,
        /// otherwise the first organization's name in parentheses, so an organization named North
        /// yields "(North)".
        /// </summary>
        public string FirstOrganizationName => !Organizations.Any()
                                                   ? string.Empty
                                                   : $"({Organizations.First().Name})";

        public bool ContainsSelectedUnit
        {
            get => containsSelectedUnit;
            set
            {
                containsSelectedUnit = value;
                OnPropertyChanged(() => ContainsSelectedUnit);
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                OnPropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// Returns true for the node itself, otherwise recurses depth-first through Locations and
        /// stops at the first match. Matching uses reference identity, so a separate object with
        /// equal values is not found, and the cost grows with the size of the subtree.
        /// </summary>
        public bool Contains(LocationUiModel model)
        {
            if (ReferenceEquals(this, model))
            {
                return true;
            }

            return Locations.Any(child => child.Contains(model));
        }

        private void LocationCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Remove and Reset (for example Clear) carry no new items, so nothing is reparented
            // and removed children keep their old Parent.
            if (args.NewItems == null)
            {
                return;
            }

            foreach (var location in args.NewItems.Cast<LocationUiModel>())
            {
                // A node that already sits under another parent is reassigned here, but it is not
                // removed from that parent's Locations.
                location.Parent = this;
            }
        }
    }
}
