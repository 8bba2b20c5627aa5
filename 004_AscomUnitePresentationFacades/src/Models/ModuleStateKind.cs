namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Offline is the first member and the default for an unset state.
    /// </summary>
    public enum ModuleStateKind
    {
        Offline,
        Faulted,
        Querying,
        Synchronizing,
        Operating,
        SyncRequired,
        /// <summary>
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        Active,
        Available,
        BUSY,
        Busy,
        Configured,
        Connected,
        Disabled,
        ERROR,
        FirstSync,
        Idle,
        Initializing,
        Invalid,
        NotAvailable,
        NotInstalled,
        NotLoaded,
        Ok,
        Pending,
        Present,
        Running,
        Started,
        Stopped,
        Synced,
        Syncing,
        TransitingPausing,
        Unknown,
        VALID,
        Validating
    }
}
