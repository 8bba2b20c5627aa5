namespace Ascom.Unite.Presentation.SystemSetup.NewModels
{
    /// <summary>
    /// What a rounding timer rounds for.
    /// </summary>
    public enum RoundType
    {
        All,
        Location,
        Precaution
    }
}
