using System.ComponentModel.Composition;
using Prism.Mef.Modularity;
using Prism.Modularity;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration
{
    /// <summary>
    /// Prism discovers this module through its MEF export once the admin tool catalogs this
    /// assembly; the Integrations view and the event controls are found by their own view exports.
    /// </summary>
    [ModuleExport(typeof(CriticalAlarmConfigurationModule))]
    public class CriticalAlarmConfigurationModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
