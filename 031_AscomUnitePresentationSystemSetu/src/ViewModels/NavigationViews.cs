namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    /// <summary>
    /// The pages the navigation panel switches among.
    /// </summary>
    public enum NavigationViews
    {
        None,
        Servers,
        Sites,
        Infrastructures,
        Organizations,
        Locations,
        Integrations,
        DevicesAndNumbers,
        Users,
        Applications
    }
}
