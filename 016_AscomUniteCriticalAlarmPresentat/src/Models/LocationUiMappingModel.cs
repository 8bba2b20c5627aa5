/*
 * Node of a location tree used for mapping. Each node holds its children in Locations and a
 * back-reference in Parent, along with many bindable flags and values that raise change
 * notifications through TimestampModel on every set. A collection handler keeps the parent link
 * and LocationHasChildren up to date. It is attached in the constructor and moved whenever
 * Locations is replaced, so adding a node to another node's Locations is enough to wire it in.
 * Contains searches a node's subtree. Organizations is a fixed collection edited in place, while
 * PrimaryOrganization and CurrentOrganization hold separate single references.
 */
using System.Collections.ObjectModel;
using System.Linq;

using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class LocationUiMappingModel : TimestampModel
    {
        private int id;
        private int pkid;
        private int moduleId;
        private string name;
        private string comment;
        private string externalIdentifier;
        private int telligenceId;
        private string telligenceName;
        private int relationalMapId;
        private SiteModel site;
        private LocationUiMappingModel parent;
        private SourceLocationTypeModel locationType;
        private bool selected;
        private bool cut;
        private ObservableCollection<LocationUiMappingModel> locations = new ObservableCollection<LocationUiMappingModel>();
        private readonly ObservableCollection<OrganizationModel> organizations = new ObservableCollection<OrganizationModel>();
        private bool containsSelectedUnit;
        private bool isExpanded;
        private int organizationId;
        private bool isMapped;
        private bool locationHasChildren;
        private bool isMappedTopNode;
        private bool isTopNode;
        private bool displayDeleteButton;
        private bool isSkipped;
        private bool isMappedWithUnmappedChild;
        private bool isNotMappable;
        private OrganizationModel primaryOrganization;
        private OrganizationModel currentOrganization;

        public LocationUiMappingModel()
        {
            // The field initializer has already run, so Locations is non-null here. Attaching the
            // handler now covers the initial collection. Without it, children added before any
            // reassignment would get no Parent, and LocationHasChildren would stay false.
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

        public int OrganizationId
        {
            get => organizationId;
            set
            {
                organizationId = value;
                OnPropertyChanged(() => OrganizationId);
            }
        }

        public int PkId
        {
            get => pkid;
            set
            {
                pkid = value;
                OnPropertyChanged(() => PkId);
            }
        }

        public int ModuleId
        {
            get => moduleId;
            set
            {
                moduleId = value;
                OnPropertyChanged(() => ModuleId);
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

        public int RelationalMapId
        {
            get => relationalMapId;
            set
            {
                relationalMapId = value;
                OnPropertyChanged(() => RelationalMapId);
            }
        }

        public int TelligenceId
        {
            get => telligenceId;
            set
            {
                telligenceId = value;
                OnPropertyChanged(() => TelligenceId);
            }
        }

        public string TelligenceName
        {
            get => telligenceName;
            set
            {
                telligenceName = value;
                OnPropertyChanged(() => TelligenceName);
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

        public SiteModel Site
        {
            get => site;
            set
            {
                site = value;
                OnPropertyChanged(() => Site);
            }
        }

        /// <summary>
        /// LocationCollectionChanged assigns this when the node is added to another node's
        /// Locations. Removing the node from that collection does not clear it.
        /// </summary>
        public LocationUiMappingModel Parent
        {
            get => parent;
            set
            {
                parent = value;
                OnPropertyChanged(() => Parent);
            }
        }

        public SourceLocationTypeModel Type
        {
            get => locationType;
            set
            {
                locationType = value;
                OnPropertyChanged(() => Type);
            }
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

        public ObservableCollection<LocationUiMappingModel> Locations
        {
            get => locations;
            set
            {
                // Detaching stops the old collection from updating this node. Replacing the
                // collection does not run the handler, so LocationHasChildren and the Parent of
                // items already in the new collection keep their values until the next add, remove
                // or reset. A null value is accepted and leaves no handler attached.
                if (locations != null)
                {
                    locations.CollectionChanged -= LocationCollectionChanged;
                }
                locations = value;
                if (locations != null)
                {
                    locations.CollectionChanged += LocationCollectionChanged;
                }
                OnPropertyChanged(() => Locations);
            }
        }

        /// <summary>
        /// Getter-only over a readonly collection, so callers add and remove items in place and a
        /// binding keeps one instance for the node's lifetime.
        /// </summary>
        public ObservableCollection<OrganizationModel> Organizations => organizations;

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
        /// The collection handler sets this from the child count, but it is also publicly settable.
        /// A direct set holds only until Locations next changes.
        /// </summary>
        public bool LocationHasChildren
        {
            get => locationHasChildren;
            set
            {
                locationHasChildren = value;
                OnPropertyChanged(() => LocationHasChildren);
            }
        }

        public bool IsMapped
        {
            get => isMapped;
            set
            {
                isMapped = value;
                OnPropertyChanged(()=>IsMapped);
            }
        }

        public bool IsMappedTopNode
        {
            get => isMappedTopNode;
            set
            {
                isMappedTopNode = value;
                OnPropertyChanged(()=>IsMappedTopNode);
            }
        }

        public bool DisplayDeleteButton
        {
            get => displayDeleteButton;
            set
            {
                displayDeleteButton = value;
                OnPropertyChanged(() => DisplayDeleteButton);
            }
        }

        public bool IsTopNode
        {
            get => isTopNode;
            set
            {
                isTopNode = value;
                OnPropertyChanged(()=>IsTopNode);
            }
        }

        public bool IsSkipped
        {
            get => isSkipped;
            set
            {
                isSkipped = value;
                OnPropertyChanged(()=>IsSkipped);
            }
        }

        public bool IsMappedWithUnmappedChild
        {
            get => isMappedWithUnmappedChild;
            set
            {
                isMappedWithUnmappedChild = value;
                OnPropertyChanged(() => IsMappedWithUnmappedChild);
            }
        }

        public bool IsNotMappable
        {
            get => isNotMappable;
            set
            {
                isNotMappable = value;
                OnPropertyChanged(()=>IsNotMappable);
            }
        }

        /// <summary>
        /// Returns true when model is this node (compared with ==) or sits anywhere below it. The
        /// search recurses depth-first through Locations and stops at the first match. For example,
        /// with root → A → B, root.Contains(B) fails on root and asks A. A fails on itself and asks
        /// B, which matches, so true returns upward. A model outside the subtree, or null, yields
        /// false only after every descendant has been visited.
        /// </summary>
        public bool Contains(LocationUiMappingModel model)
        {
            if (this == model)
            {
                return true;
            }

            return Locations.Any(child => child.Contains(model));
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
        /// Runs on each change to the current Locations collection. The child flag is recomputed
        /// from the live count first, so removals and a Clear (a Reset with no NewItems) still
        /// update it before the early return. Only added, replacing or moved items get their Parent
        /// set to this node.
        /// </summary>
        private void LocationCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs args)
        {
            LocationHasChildren = locations.Count > 0;

            if (args.NewItems == null)
            {
                return;
            }
            foreach (LocationUiMappingModel item in args.NewItems.Cast<LocationUiMappingModel>())
            {
                item.Parent = this;
            }
        }
    }
}
