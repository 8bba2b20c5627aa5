using System.Threading.Tasks;
using System.Xml.Linq;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Interfaces
{
    /// <summary>
    /// A plugin view shown as an item of the integration accordion (IntegrationItemsRegion).
    /// </summary>
    public interface IUniteAdminIntegrationItemPlugin : IUniteAdminPlugin, INavigationAware
    {
        bool IsDirty { get; }

        string Label { get; }
    }

    /// <summary>
    /// A plugin in IntegrationInstancesRegion that adds its settings to a new integration.
    /// </summary>
    public interface IUniteAdminIntegrationAddPlugin : IUniteAdminPlugin
    {
        bool CanAdd { get; }

        XElement GetExtensionData();
    }

    /// <summary>
    /// A plugin that names an integration instance from its extension data.
    /// </summary>
    public interface IUniteAdminIntegrationExtensionNamePlugin : IUniteAdminPlugin
    {
        string GetName(XElement extensionData);
    }

    /// <summary>
    /// A plugin whose data of an integration goes into the exported template.
    /// </summary>
    public interface IUniteAdminIntegrationItemDataPlugin : IUniteAdminPlugin
    {
        Task<XElement> ExportExtensionData(int integrationId);
    }
}
