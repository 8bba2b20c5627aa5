/*
 * Numbers the three location modes: All 0, Split 1, Specific 2.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum ClientLocationModeEnumModel
    {
        All = 0,
        Split = 1,
        Specific = 2,
    }
}
