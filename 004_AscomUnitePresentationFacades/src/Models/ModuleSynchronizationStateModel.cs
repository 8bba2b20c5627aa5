namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Initializing is the first member and the default for an unset state.
    /// </summary>
    public enum ModuleSynchronizationStateModel
    {
        Initializing,
        InProgress,
        Succeeded,
        Failed,
        /// <summary>
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        INPROGRESS
    }
}
