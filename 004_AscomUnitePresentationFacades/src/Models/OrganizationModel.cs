/*
 * Represents an organization node as a bindable model on TimestampModel, with identifier, name,
 * comment, parent reference, site, kind, two mapping flags and a child collection. Scalar setters
 * store the value and call OnPropertyChanged on every assignment. The child collection is owned by
 * the object, and only its contents are replaced. The backing fields are protected, so derived
 * models such as OrganizationExModel can read them directly, and the children form a tree of
 * OrganizationModel instances.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Imported types

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    #endregion

    #region Public types

    public class OrganizationModel : TimestampModel {
        #region Public properties

        public string Comment {
            get {
                return this.comment;
            }
            set {
                this.comment = value;
                this.OnPropertyChanged(() => this.Comment);
            }
        }

        public int Id {
            get {
                return this.id;
            }
            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// ParentId and ParentName are set independently, so changing one leaves the other as it
        /// was; an unset ParentId reads as 0.
        /// </summary>
        public int ParentId {
            get {
                return this.parentId;
            }
            set {
                this.parentId = value;
                this.OnPropertyChanged(() => this.ParentId);
            }
        }

        public string ParentName {
            get {
                return this.parentName;
            }
            set {
                this.parentName = value;
                this.OnPropertyChanged(() => this.ParentName);
            }
        }

        public SiteModel Site {
            get {
                return this.site;
            }
            set {
                this.site = value;
                this.OnPropertyChanged(() => this.Site);
            }
        }

        public OrganizationKindModel Kind {
            get {
                return this.kind;
            }
            set {
                this.kind = value;
                this.OnPropertyChanged(() => this.Kind);
            }
        }

        public ICollection<OrganizationModel> Organizations {
            get {
                return this.organizations;
            }
            set {
                // Assigning the collection's own instance back returns here, because Clear would
                // otherwise empty it before the copy.
                if (Equals(value, this.organizations)) {
                    return;
                }

                // Clearing and re-adding keeps the same ObservableCollection instance, so anything
                // bound to it sees the change through its collection events rather than through
                // OnPropertyChanged.
                this.organizations.Clear();

                value.ForEach(model => {
                    this.organizations.Add(model);
                });
            }
        }

        public bool IsAlreadyMappedToAnotherIntegration {
            get {
                return this.isAlreadyMappedToAnotherIntegration;
            }
            set {
                this.isAlreadyMappedToAnotherIntegration = value;
                this.OnPropertyChanged(() => this.IsAlreadyMappedToAnotherIntegration);
            }
        }

        public bool IsSyncedFromAup {
            get {
                return this.isSyncedFromAup;
            }
            set {
                this.isSyncedFromAup = value;
                this.OnPropertyChanged(() => this.IsSyncedFromAup);
            }
        }

        #endregion

        #region Non-public fields

        /// <summary>
        /// Readonly, so every reader of Organizations gets this one instance for the object's whole
        /// lifetime.
        /// </summary>
        readonly ObservableCollection<OrganizationModel> organizations = new ObservableCollection<OrganizationModel>();

        protected string comment;

        protected int id;

        protected string name;

        protected int parentId;

        protected string parentName;

        protected SiteModel site;

        protected OrganizationKindModel kind;

        protected bool isAlreadyMappedToAnotherIntegration;

        protected bool isSyncedFromAup;

        #endregion
    }

    #endregion
}
