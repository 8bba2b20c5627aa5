/*
 * Synchronization actions; None is 0, the default, then Reading 1 and Writing 2.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum ModuleSynchronizationActionModel
    {
        None,
        Reading,
        Writing
    }
}
