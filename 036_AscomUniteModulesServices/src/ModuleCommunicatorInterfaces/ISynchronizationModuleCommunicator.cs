/*
 * Module-side counterpart of ISynchronizationService: a ModuleDataContract replaces serverId, and
 * results come back unwrapped.
 */
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    public interface ISynchronizationModuleCommunicator
    {
        string BeginSync(string api, ModuleDataContract module);
        void EndSync(string api, ModuleDataContract module);
    }
}
