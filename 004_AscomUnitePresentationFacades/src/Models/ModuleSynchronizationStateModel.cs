/*
 * Synchronization states from Initializing, 0 and the default, through InProgress to Succeeded and
 * Failed.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum ModuleSynchronizationStateModel
    {
        Initializing,
        InProgress,
        Succeeded,
        Failed
    }
}
