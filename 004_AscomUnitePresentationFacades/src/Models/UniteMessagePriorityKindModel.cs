/*
 * Message priorities 1 to 3, High being 1; no member is 0, the enum default.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum UniteMessagePriorityKindModel
    {
        High = 1,
        Normal = 2,
        Low = 3
    }
}
