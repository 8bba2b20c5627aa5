/*
 * Builds a tree of organizations in the same way as LocationExUiModel: children live in
 * Organizations, and the collection's change handler points each added child's Parent at its
 * owner. Clone copies a node together with its whole subtree, Contains searches downward by
 * reference, and HasChildren reads the current child collection. Setting IsConnected both notifies
 * and raises IsCheckedChanged, so a listener receives the affected node on each assignment.
 */
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Enums;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class OrganizationExUiModel: OrganizationUiModel
    {
        /// <summary>
        /// Raised from the IsConnected setter, with the node as both sender and argument.
        /// </summary>
        public event EventHandler<OrganizationExUiModel> IsCheckedChanged;

        public OrganizationExUiModel()
        {
            Organizations.CollectionChanged += OrganizationCollectionChanged;
        }
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>New OrganizationExUiModel with same params</returns>
        public OrganizationExUiModel Clone()
        {
            // Only these fields are copied; IsSelected, IsConnected, CustomKind, CustomKindId,
            // Level and ExternalIdentifier are not taken from the source. The copy keeps the
            // source's parent reference rather than a cloned parent.
            var newOrg = new OrganizationExUiModel()
            {
                id = this.id,
                name = this.name,
                comment = this.comment,
                site = this.site,
                parent =this.parent,
                isSyncedFromAup = this.isSyncedFromAup,
                organizationKind = this.organizationKind
            };
            // Children are cloned recursively, so a three-level tree yields three levels of new
            // instances. As the clones enter newOrg.Organizations, the change handler sets Parent
            // for each item it reports as new.
            newOrg.Organizations.AddRange(this.Organizations.Select(o => o.Clone()));
            return newOrg;           
        }


        private OrganizationExUiModel parent;
        public OrganizationExUiModel Parent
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

        public ObservableCollection<OrganizationExUiModel> Organizations { get; } = new ObservableCollection<OrganizationExUiModel>();

        public bool IsSelected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
                this.OnPropertyChanged(() => IsSelected);
            }
        }

        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            set
            {
                isConnected = value;
                this.OnPropertyChanged(() => IsConnected);
                // Fires after every assignment, including one that repeats the current value,
                // because this setter has no equality check.
                IsCheckedChanged?.Invoke(this, this);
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

        private int? customKindId;
        public int? CustomKindId
        {
            get
            {
                return customKindId;
            }
            set
            {
                customKindId = value;
                this.OnPropertyChanged(() => CustomKindId);
            }
        }

        private int level;
        public int Level
        {
            get
            {
                return level;
            }
            set
            {
                level = value;
                this.OnPropertyChanged(() => Level);
            }
        }

        private string externalIdentifier;
        public string ExternalIdentifier
        {
            get
            {
                return this.externalIdentifier;
            }
            set
            {
                this.externalIdentifier = value;
                this.OnPropertyChanged(() => this.ExternalIdentifier);
            }
        }

        /// <summary>
        /// Evaluated on each read from the live child collection.
        /// </summary>
        public bool HasChildren => this.Organizations.Any();
        public bool Contains(OrganizationExUiModel model)
        {
            if (ReferenceEquals(this, model))
            {
                return true;
            }

            return Organizations.Any(child => child.Contains(model));
        }

        private void OrganizationCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            // Only additions carry NewItems; for Remove or Reset the handler does nothing, so
            // detached children keep their old Parent.
            if (args.NewItems == null)
            {
                return;
            }

            foreach (var elem in args.NewItems.Cast<OrganizationExUiModel>())
            {
                elem.Parent = this;
            }
        }
    }
}
