namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for synchronization for view
    /// </summary>
    public class ModuleSynchronizationModel : TimestampModel
    {
        /// <summary>
        /// Progress is TotalCount and CurrentCount taken together, e.g. 25 of 100; nothing here
        /// keeps CurrentCount at or below TotalCount or guards against a total of zero.
        /// </summary>
        private int id;
        private int moduleId;
        private int totalCount;
        private int currentCount;
        private string resultDescription;
        private ModuleSynchronizationActionModel action;
        private ModuleSynchronizationKindModel kind;
        private ModuleSynchronizationStateModel state;

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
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
        /// Gets or sets the TotalCount
        /// </summary>
        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                // Each count raises its own notification, so a view working out a ratio may
                // briefly see a new total with the old current value.
                totalCount = value;
                OnPropertyChanged(() => TotalCount);
            }
        }

        ///<summary>
        ///Gets or sets the CurrentCount
        ///</summary>
        public int CurrentCount
        {
            get { return currentCount; }
            set
            {
                // No range check; negative values are stored as given.
                currentCount = value;
                OnPropertyChanged(() => CurrentCount);
            }
        }

        /// <summary>
        /// Gets or sets the ResultDescription
        /// </summary>
        public string ResultDescription
        {
            get { return resultDescription; }
            set
            {
                resultDescription = value;
                OnPropertyChanged(() => ResultDescription);
            }
        }

        /// <summary>
        /// Gets or sets the Action
        /// </summary>
        public ModuleSynchronizationActionModel Action
        {
            get { return action; }
            set
            {
                action = value;
                OnPropertyChanged(() => Action);
            }
        }

        /// <summary>
        /// Gets or sets the Kind
        /// </summary>
        public ModuleSynchronizationKindModel Kind
        {
            get { return kind; }
            set
            {
                kind = value;
                OnPropertyChanged(() => Kind);
            }
        }

        /// <summary>
        /// Gets or sets the State
        /// </summary>
        public ModuleSynchronizationStateModel State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged(() => State);
            }
        }
    }
}
