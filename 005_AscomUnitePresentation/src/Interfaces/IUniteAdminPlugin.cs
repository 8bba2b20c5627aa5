namespace Ascom.Unite.Presentation.Interfaces
{
    /// <summary>
    /// An administration plugin view model (published by PluginDirtyChangedEvent).
    /// </summary>
    public interface IUniteAdminPlugin
    {
    }
}
