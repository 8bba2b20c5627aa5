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
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        Consecutive,
        Ending,
        Fixed,
        Read,
        Read_Write,
        Regular,
        Standby
    }
}
