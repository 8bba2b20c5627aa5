/*
 * Holds four independent create, read, update and delete flags as a bindable model derived from
 * NotificationModel, with no identifier or timestamp. Each setter stores its flag and then calls
 * OnPropertyChanged for that property on every assignment, including one that repeats the current
 * value.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Public types

    public class OperationModel : NotificationModel {
        #region Public properties

        /// <summary>
        /// Setting one flag never changes another, so granting full access means setting all four
        /// to true.
        /// </summary>
        public bool Create {
            get {
                return this.create;
            }
            set {
                this.create = value;
                this.OnPropertyChanged(() => this.Create);
            }
        }

        public bool Read {
            get {
                return this.read;
            }
            set {
                this.read = value;
                this.OnPropertyChanged(() => this.Read);
            }
        }

        public bool Update {
            get {
                return this.update;
            }
            set {
                this.update = value;
                this.OnPropertyChanged(() => this.Update);
            }
        }

        public bool Delete {
            get {
                return this.delete;
            }
            set {
                this.delete = value;
                this.OnPropertyChanged(() => this.Delete);
            }
        }

        #endregion

        #region Non-public properties

        private bool create;

        private bool read;

        private bool delete;

        private bool update;

        #endregion
    }

    #endregion
}
