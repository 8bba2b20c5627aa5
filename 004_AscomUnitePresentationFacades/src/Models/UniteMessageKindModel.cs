/*
 * Message kinds: Normal, 0 and the default, or ManualAck, 1.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum UniteMessageKindModel
    {
        Normal,
        ManualAck
    }
}
