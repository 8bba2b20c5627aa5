/*
 * Carries API version data as a bindable object: an integer version and sync version, a
 * limitation, and two separate operation models for the current and the requested operation. Each
 * setter stores the value and then raises a change notification for that property through the
 * NotificationModel base, so bound views refresh after any assignment.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public class ApiVersionModel : NotificationModel
    {
        #region Properties

        private int version;

        public int Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                // The setter does not compare old and new values, so assigning the same number
                // again still raises a notification.
                OnPropertyChanged(() => Version);
            }
        }

        private LimitationModel limitation;

        public LimitationModel Limitation
        {
            get
            {
                return limitation;
            }
            set
            {
                limitation = value;
                OnPropertyChanged(() => Limitation);
            }
        }

        private OperationModel operation;

        public OperationModel Operation
        {
            get
            {
                return operation;
            }
            set
            {
                operation = value;
                OnPropertyChanged(() => Operation);
            }
        }

        private int syncVersion;

        public int SyncVersion
        {
            get
            {
                return syncVersion;
            }
            set
            {
                syncVersion = value;
                OnPropertyChanged(() => SyncVersion);
            }
        }

        private OperationModel requestOperation;

        public OperationModel RequestOperation
        {
            get
            {
                return requestOperation;
            }
            set
            {
                requestOperation = value;
                OnPropertyChanged(() => RequestOperation);
            }
        }

        #endregion
    }
}
