/*
 * Represents one node of an organization tree for data binding: each settable property stores its
 * value and raises a change notification, and child nodes live in the Organizations collection.
 * The constructor subscribes to that collection so that every node added to it gets its Parent set
 * to this node, which keeps the upward links in step however children are inserted. Contains
 * searches the subtree below a node, and ToString gives a short label built from kind, id and
 * name.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models
{
    public class OrganizationUiModel : TimestampModel
    {
        private int id;
        private string name;
        private string comment;
        private string parentName;
        private SiteModel site;
        private OrganizationUiModel parent;
        /// <summary>
        /// Readonly, so the CollectionChanged subscription made in the constructor stays attached
        /// for the node's whole life; callers change children through this instance and cannot
        /// replace it.
        /// </summary>
        private readonly ObservableCollection<OrganizationUiModel> organizations = new ObservableCollection<OrganizationUiModel>();
        private OrganizationKindModel organizationKind;
        private OrganizationUiModel selectedUnit;
        private bool selected;
        private bool isCut;
        private bool isExpanded;

        public OrganizationUiModel()
        {
            // Subscribing here, before any child can be added, is what makes the Parent back-links
            // automatic for every insertion.
            Organizations.CollectionChanged += OrganizationCollectionChanged;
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

        public string ParentName
        {
            get => parentName;
            set
            {
                parentName = value;
                OnPropertyChanged(() => ParentName);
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

        public OrganizationUiModel SelectedUnit
        {
            get => selectedUnit;
            set
            {
                selectedUnit = value;
                OnPropertyChanged(() => SelectedUnit);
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

        public ObservableCollection<OrganizationUiModel> Organizations => organizations;

        /// <summary>
        /// Depth-first search of this node and all its descendants using the == operator. For
        /// example, a grandchild yields true through the child's own recursive call, while a node
        /// with an empty Organizations list returns true only when model is the node itself.
        /// </summary>
        public bool Contains(OrganizationUiModel model)
        {
            if (this == model)
            {
                return true;
            }

            return Organizations.Any(child => child.Contains(model));
        }

        public override string ToString()
        {
            return $"{organizationKind}, {id}, {name}";
        }

        /// <summary>
        /// Only inserted items are handled here. Remove and Reset events carry no NewItems and
        /// return early, so removing a child leaves that child's Parent as it was.
        /// </summary>
        private void OrganizationCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.NewItems == null)
            {
                return;
            }

            // The cast relies on every inserted item being an OrganizationUiModel, which the
            // collection's element type ensures.
            foreach (OrganizationUiModel newItem in args.NewItems.Cast<OrganizationUiModel>())
            {
                newItem.Parent = this;
            }
        }
    }
}
