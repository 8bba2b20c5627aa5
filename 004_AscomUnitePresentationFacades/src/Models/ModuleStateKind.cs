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
        SyncRequired
    }
}
