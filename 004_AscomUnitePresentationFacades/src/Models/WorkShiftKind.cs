namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Dynamic is the first member and the default for an unset shift kind.
    /// </summary>
    public enum WorkShiftKind
    {
        Dynamic,
        Static,

        /// <summary>
        /// Names callers use: the dated shifts of a calendar based unit (Dynamic) and the
        /// predefined shifts of a day, which repeat every day (Static).
        /// </summary>
        Regular = Dynamic,
        Read_Write = Dynamic,
        Fixed = Static,
        Consecutive = Static,
        Ending = Static,
        Standby = Static,
        Read = Static
    }
}
