/*
 * Holds one device entry for binding: every setter stores its value and raises a change
 * notification for that property, and timestamp and operation state come from TimestampModel.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    public class SyncDeviceModel : TimestampModel {
        #region Fields

        private int id;
        private string callId;
        private string subAddress;
        private int moduleCategoryId;
        private int syncUserId;
        private string categoryName;

        #endregion

        #region Public Properties

        public int Id {
            get => this.id;

            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// SyncUserModel compares this value with its MainDeviceCallId to choose which device its
        /// Device* properties show.
        /// </summary>
        public string CallId {
            get => this.callId;
            set {
                this.callId = value;
                this.OnPropertyChanged(() => this.CallId);
            }
        }

        public string SubAddress {
            get => this.subAddress;
            set {
                this.subAddress = value;
                this.OnPropertyChanged(() => this.SubAddress);
            }
        }

        public int ModuleCategoryId {
            get => this.moduleCategoryId;
            set {
                this.moduleCategoryId = value;
                this.OnPropertyChanged(() => this.ModuleCategoryId);
            }
        }

        public int SyncUserId {
            get => this.syncUserId;
            set {
                this.syncUserId = value;
                this.OnPropertyChanged(() => this.SyncUserId);
            }
        }

        /// <summary>
        /// Display name of the category. It is set separately from ModuleCategoryId and is not
        /// looked up from it here, so the two must be kept in step by whoever fills the model.
        /// </summary>
        public string CategoryName {
            get => this.categoryName;
            set {
                this.categoryName = value;
                this.OnPropertyChanged(() => this.CategoryName);
            }
        }

        #endregion

    }
}
