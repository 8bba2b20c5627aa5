/*
 * Extends OrganizationModel with a nesting level, an optional custom kind given as both identifier
 * and text, an external identifier, and its own child collection typed as OrganizationExModel. The
 * child collection hides the base one with new, so code holding this object as an
 * OrganizationModel reads the base collection, while code holding it as OrganizationExModel reads
 * this one. The two are separate instances.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Imported types

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    #endregion

    #region Public types

    public class OrganizationExModel : OrganizationModel {
        #region Public properties

        public int Level {
            get {
                return this.level;
            }
            set {
                // Unlike the other setters here, Level reports a change only when the value
                // differs, and it uses the string-name overload of OnPropertyChanged.
                if (this.level != value) {
                    this.level = value;
                    OnPropertyChanged(nameof(this.Level));
                }
            }
        }

        public int? CustomKindId {
            get {
                return this.customKindId;
            }
            set {
                this.customKindId = value;
                this.OnPropertyChanged(() => this.CustomKindId);
            }
        }

        public string CustomKind {
            get {
                return this.customKind;
            }
            set {
                this.customKind = value;
                this.OnPropertyChanged(() => this.CustomKind);
            }
        }

        public string ExternalIdentifier {
            get {
                return this.externalIdentifier;
            }
            set {
                this.externalIdentifier = value;
                this.OnPropertyChanged(() => this.ExternalIdentifier);
            }
        }

        public new ICollection<OrganizationExModel> Organizations {
            get {
                return this.organizations;
            }
            set {
                // Assigning the collection to itself returns here; otherwise Clear would empty it
                // and the copy loop would then add nothing.
                if (Equals(value, this.organizations)) {
                    return;
                }

                // The instance in the field never changes: its contents are replaced in place, and
                // the setter makes no OnPropertyChanged call for Organizations.
                this.organizations.Clear();

                value.ForEach(model => {
                    this.organizations.Add(model);
                });
            }
        }

        #endregion

        #region Non-public properties

        private int level;

        private string customKind;

        private string externalIdentifier;

        private int? customKindId;

        readonly ObservableCollection<OrganizationExModel> organizations = new ObservableCollection<OrganizationExModel>();

        #endregion
    }

    #endregion
}
