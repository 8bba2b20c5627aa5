/*
 * Numbers the two event view sources: Organization 0, Console 1.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum EventViewSourceTypeEnumModel
    {
        Organization = 0,

        Console = 1,
    }
}
