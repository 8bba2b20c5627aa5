namespace Ascom.Unite.Presentation
{
    /// <summary>
    /// Where a help registration belongs; SystemSettingsView (and Logging, the settings views
    /// opened from system setup) sits inside the system setup shell, every other value is a
    /// top-level content region view.
    /// </summary>
    public enum ApplicationRegistrationHelpRegion
    {
        SystemSettingsView,
        LocalApplication,
        Before,
        Footer,
        Logging = SystemSettingsView
    }
}
