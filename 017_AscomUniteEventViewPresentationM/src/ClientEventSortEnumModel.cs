/*
 * Numbers the two event sort orders: Priority 0, Time 1.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum ClientEventSortEnumModel
    {
        Priority = 0,

        Time = 1,
    }
}
