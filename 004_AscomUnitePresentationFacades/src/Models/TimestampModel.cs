/*
 * Base class for models that carry a row timestamp and a pending model operation. Both values
 * raise change notifications when set, and many models here derive from it.
 */
namespace Ascom.Unite.Presentation.Facades.Models {

    public class TimestampModel : NotificationModel, ITimestampModel {
        #region Fields

        private byte[] timestamp;

        private ModelOperation modelOperation;
        #endregion
        #region Public Properties

        /// <summary>
        /// The byte array is stored by reference as given, without a copy.
        /// </summary>
        public byte[] Timestamp {
            get => this.timestamp;

            set {
                this.timestamp = value;
                this.OnPropertyChanged(() => this.Timestamp);
            }
        }

        public ModelOperation ModelOperation {
            get => this.modelOperation;

            set {
                this.modelOperation = value;
                this.OnPropertyChanged(() => this.ModelOperation);
            }
        }
        #endregion
    }
}
