namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// None is the default, meaning no team colour is set.
    /// </summary>
    public enum TeamKind
    {
        None,
        Purple,
        Blue,
        Yellow,
        Orange,
        Turquoise,
        Green,
        Brown,
        Red,
        Cerise,
        /// <summary>
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        BureauOfMissingPersons,
        Calls,
        CommonTeam,
        Default,
        Extra,
        HisGod,
        Idle,
        Local,
        NoSpecific,
        NoTeam,
        PrimaryOnCall,
        Radio,
        SecondaryOnCall,
        Unavailable,
        WorkShift
    }
}
