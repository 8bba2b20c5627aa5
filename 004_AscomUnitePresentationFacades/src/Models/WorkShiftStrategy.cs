namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Dynamic is the first member and the default for an unset strategy.
    /// </summary>
    public enum WorkShiftStrategy
    {
        Dynamic,
        Basic,
        Static,
        Role,
        RoleV2Static,
        RoleV2Dynamic,
        GeneralRoles
    }
}
