namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Dynamic is the first member and the default for an unset shift kind.
    /// </summary>
    public enum WorkShiftKind
    {
        Dynamic,
        Static
    }
}
