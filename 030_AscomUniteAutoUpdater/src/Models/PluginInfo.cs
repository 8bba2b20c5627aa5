using System.Collections.Generic;

namespace Ascom.Unite.AutoUpdater.Models
{
    /// <summary>
    /// The plugins handed to the AutoUpdater (saved as PluginInfo.xml beside the copy).
    /// </summary>
    public class PluginInfo
    {
        public List<ApplicationPlugin> ApplicationPlugins { get; set; } = new List<ApplicationPlugin>();
    }
}
