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
        /// A team shown with its own uploaded icon instead of a colour.
        /// </summary>
        NoSpecific,

        /// <summary>
        /// Names callers use. The area's team without a kind (its staff, not a team):
        /// </summary>
        NoTeam = None,
        Default = None,
        CommonTeam = None,
        Local = None,
        WorkShift = None,

        /// <summary>
        /// The nine team kinds a unit picks from when it adds a team, in the order of the colours.
        /// </summary>
        PrimaryOnCall = Purple,
        SecondaryOnCall = Blue,
        Idle = Yellow,
        Unavailable = Orange,
        Extra = Turquoise,
        Calls = Green,
        BureauOfMissingPersons = Brown,
        Radio = Red,
        HisGod = Cerise
    }
}
