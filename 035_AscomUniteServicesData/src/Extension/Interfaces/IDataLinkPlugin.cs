namespace Ascom.Unite.Services.Data.Extension.Interfaces
{
    /// <summary>
    /// Implemented by an application's data-link plugin (loaded from its DataLinkPluginFolder);
    /// deletes the application's own record that links to a platform entity.
    /// </summary>
    public interface IDataLinkPlugin
    {
        void DeleteObject(string foreignObjectType, string foreignId);
    }

    /// <summary>
    /// MEF export metadata of a data-link plugin.
    /// </summary>
    public interface IPluginMetadata
    {
        string ApplicationIdentifier { get; }
    }
}
