/*
 * Numbers the event filter priority levels, Alarm 0 to Info 4.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum ClientEventPriorityFilterEnumModel
    {
        Alarm = 0,
        High = 1,
        Medium = 2,
        Low = 3,
        Info = 4,
    }
}
