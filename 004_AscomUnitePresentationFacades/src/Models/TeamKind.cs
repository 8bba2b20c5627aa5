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
        Cerise
    }
}
