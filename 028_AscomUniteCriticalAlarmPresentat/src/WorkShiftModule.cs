using System.ComponentModel.Composition;
using Prism.Mef.Modularity;
using Prism.Modularity;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift
{
    /// <summary>
    /// Prism discovers this module through its MEF export once the admin tool catalogs this
    /// assembly; the settings widget and shell views are found by their own view exports.
    /// </summary>
    [ModuleExport(typeof(WorkShiftModule))]
    public class WorkShiftModule : IModule
    {
        public void Initialize()
        {
        }
    }
}
