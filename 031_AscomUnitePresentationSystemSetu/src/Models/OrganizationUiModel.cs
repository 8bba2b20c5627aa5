/*
 * Represents one node of an organization tree for the UI, carrying selection, expansion, cut,
 * primary and current flags. Organizations holds the children, and adding one sets its Parent
 * through the CollectionChanged handler attached in the constructor. Clone copies the data fields
 * and recursively clones the children. Setting IsSelected also raises IsCheckedChanged so a
 * listener can react to check-box changes. Contains and HasChildren both work over the child
 * collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class OrganizationUiModel : TimestampModel
    {
        protected int id;
        protected string name;
        protected string comment;

        protected SiteModel site;
        protected OrganizationKindModel organizationKind;
        /// <summary>
        /// Readonly, so the handler attached in the constructor stays attached to this same
        /// collection.
        /// </summary>
        private readonly ObservableCollection<OrganizationUiModel> organizations = new();
        protected bool selected;
        protected bool isConnected;
        protected bool isCut;
        protected bool isExpanded;
        protected bool isPrimary;
        protected bool isCurrent;
        protected bool timerRequirementsFulfilled;
        private OrganizationUiModel parent;

        protected bool isSyncedFromAup;

        public OrganizationUiModel()
        {
            Organizations.CollectionChanged += OrganizationCollectionChanged;
        }

        public OrganizationUiModel Clone()
        {
            // Writing fields in the initializer bypasses the setters, so the copy raises no
            // notifications. Only id, name, comment, site, parent, isSyncedFromAup and
            // organizationKind are copied. The selection, connection, cut, expansion, primary,
            // current and timer flags start false, and handlers of IsCheckedChanged are not
            // carried over. The copy keeps the original's parent reference, although it is not in
            // that parent's Organizations.
            var model = new OrganizationUiModel
            {
                id = id,
                name = name,
                comment = comment,
                site = site,
                parent = parent,
                isSyncedFromAup = isSyncedFromAup,
                organizationKind = organizationKind,
            };

            // Cloning recurses, so a root with two children that each have three children produces
            // nine new nodes.
            model.organizations.AddRange(organizations.Select(o => o.Clone()));

            return model;
        }

        public bool TimerRequirementsFulfilled
        {
            get => timerRequirementsFulfilled;
            set
            {
                timerRequirementsFulfilled = value;
                OnPropertyChanged(() => TimerRequirementsFulfilled);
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
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        public bool IsSelected
        {
            get => selected;
            set
            {
                selected = value;
                OnPropertyChanged(() => IsSelected);

                // Raised after the property notification on every assignment, even when the value
                // does not change. The node itself is passed as both sender and argument.
                IsCheckedChanged?.Invoke(this, this);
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

        public bool IsPrimary
        {
            get => isPrimary;
            set
            {
                isPrimary = value;
                OnPropertyChanged(() => IsPrimary);
            }
        }

        public bool IsCurrent
        {
            get => isCurrent;
            set
            {
                isCurrent = value;
                OnPropertyChanged(() => IsCurrent);
            }
        }

        public bool IsCut
        {
            get => isCut;
            set
            {
                isCut = value;
                OnPropertyChanged(() => IsCut);
            }
        }

        public OrganizationUiModel Parent
        {
            get => parent;
            set
            {
                parent = value;
                OnPropertyChanged(() => Parent);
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

        public OrganizationKindModel Kind
        {
            get => organizationKind;
            set
            {
                organizationKind = value;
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

        public ObservableCollection<OrganizationUiModel> Organizations => organizations;

        /// <summary>
        /// Evaluated on each read. Adding or removing children raises no notification for it.
        /// </summary>
        public bool HasChildren => organizations.Any();

        public event EventHandler<OrganizationUiModel> IsCheckedChanged;

        /// <summary>
        /// Returns true for the node itself, otherwise searches the children depth-first by
        /// reference identity.
        /// </summary>
        public bool Contains(OrganizationUiModel model)
        {
            if (ReferenceEquals(this, model))
            {
                return true;
            }

            return Organizations.Any(child => child.Contains(model));
        }

        public override string ToString()
        {
            // Formats kind, id and name separated by commas, for example "{kind}, 12, Ward", where
            // the kind part comes from the kind's own ToString.
            return $"{organizationKind}, {id}, {name}";
        }

        private void OrganizationCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Remove and Reset carry no new items, so removed organizations keep their old Parent.
            if (args.NewItems == null)
            {
                return;
            }

            foreach (var organization in args.NewItems.Cast<OrganizationUiModel>())
            {
                // An organization moved here from another node gets this node as Parent, but it
                // stays in the old parent's collection unless it is removed there.
                organization.Parent = this;
            }
        }
    }
}
