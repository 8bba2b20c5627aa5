namespace Ascom.Unite.Presentation
{
    /// <summary>
    /// Where a help registration belongs; SystemSettingsView sits inside the system setup shell,
    /// every other value is a top-level content region view.
    /// </summary>
    public enum ApplicationRegistrationHelpRegion
    {
        SystemSettingsView,
        LocalApplication,
        Before,
        Logging,
        Footer
    }
}
