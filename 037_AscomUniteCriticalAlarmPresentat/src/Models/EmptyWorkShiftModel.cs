namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    /// <summary>
    /// Placeholder entry that pads the shift selector's path before the first and after the last
    /// shift; it is never selected as a shift.
    /// </summary>
    public class EmptyWorkShiftModel : WorkShiftGuiModel
    {
    }
}
