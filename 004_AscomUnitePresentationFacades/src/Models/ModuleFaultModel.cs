namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for fault for view
    /// </summary>
    public class ModuleFaultModel : NotificationModel
    {
        private int id;
        /// <summary>
        /// Kept as raw bytes and handed back by reference, so changing the array in place raises no
        /// notification.
        /// </summary>
        private byte[] timestamp;
        private ModuleFaultKindModel kind;
        private ModuleFaultExceptionKindModel exceptionKind;
        private ModuleSynchronizationKindModel synchronizationKind;
        private int moduleId;
        private string description;

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public int Id
        {
            get { return id; }
            set
            {
                // Every setter in this class notifies even when the value is unchanged; screens
                // are refreshed on any assignment, not only on a real change.
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// Gets or sets the Timestamp
        /// </summary>
        public byte[] Timestamp
        {
            get { return timestamp; }
            set
            {
                timestamp = value;
                OnPropertyChanged(() => Timestamp);
            }
        }

        /// <summary>
        /// Gets or sets the Kind
        /// </summary>
        public ModuleFaultKindModel Kind
        {
            get { return kind; }
            set
            {
                kind = value;
                OnPropertyChanged(() => Kind);
            }
        }

        /// <summary>
        /// Gets or sets the ExceptionKind
        /// </summary>
        public ModuleFaultExceptionKindModel ExceptionKind
        {
            get { return exceptionKind; }
            set
            {
                exceptionKind = value;
                OnPropertyChanged(() => ExceptionKind);
            }
        }

        /// <summary>
        /// Gets or sets the SynchronizationKind
        /// </summary>
        public ModuleSynchronizationKindModel SynchronizationKind
        {
            get { return synchronizationKind; }
            set
            {
                synchronizationKind = value;
                OnPropertyChanged(() => SynchronizationKind);
            }
        }

        /// <summary>
        /// Gets or sets the ModuleId
        /// </summary>
        public int ModuleId
        {
            get { return moduleId; }
            set
            {
                moduleId = value;
                OnPropertyChanged(() => ModuleId);
            }
        }

        /// <summary>
        /// Gets or sets the Description
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }
    }
}
