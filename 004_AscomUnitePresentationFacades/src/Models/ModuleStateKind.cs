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
        /// Names callers use for the states above (a module, an Active Directory
        /// connection or a source being checked or synchronized).
        /// </summary>
        NotAvailable = Offline,
        NotInstalled = Offline,
        NotLoaded = Offline,
        Stopped = Offline,
        Disabled = Offline,
        Unknown = Offline,
        ERROR = Faulted,
        Invalid = Faulted,
        Busy = Querying,
        BUSY = Querying,
        Validating = Querying,
        Initializing = Querying,
        FirstSync = Querying,
        TransitingPausing = Querying,
        Syncing = Synchronizing,
        Running = Synchronizing,
        Active = Operating,
        Available = Operating,
        Connected = Operating,
        Ok = Operating,
        VALID = Operating,
        Present = Operating,
        Started = Operating,
        Synced = Operating,
        Configured = Operating,
        Idle = Operating,
        Pending = SyncRequired
    }
}
