/*
 * Carries a reduced view of an organization as a bindable model on TimestampModel: its identifier
 * and name, its parent's identifier and name, and a work shift strategy. It has no child
 * collection, site or kind. Each setter stores its value and calls OnPropertyChanged on every
 * assignment.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Public types

    public class OrganizationWithParentLightModel : TimestampModel {
        #region Public properties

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

        public int ParentId {
            get {
                return this.parentId;
            }
            set {
                this.parentId = value;
                this.OnPropertyChanged(() => this.ParentId);
            }
        }

        /// <summary>
        /// ParentName is a separate copy of the parent's name, and setting ParentId does not
        /// refresh it, so both must be set to keep them matching.
        /// </summary>
        public string ParentName {
            get {
                return this.parentName;
            }
            set {
                this.parentName = value;
                this.OnPropertyChanged(() => this.ParentName);
            }
        }

        public WorkShiftStrategy Strategy {
            get {
                return this.strategy;
            }
            set {
                this.strategy = value;
                this.OnPropertyChanged(() => this.Strategy);
            }
        }

        #endregion

        #region Non-public properties

        private int id;

        private string name;

        private int parentId;

        private string parentName;

        private WorkShiftStrategy strategy;

        #endregion
    }

    #endregion
}
