using System.ServiceModel;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for service tasks
    /// </summary>
    [ServiceContract]
    public interface IServiceTaskModuleCommunicator
    {
        /// <summary>
        /// Sets data for the service needs tree in the specified module
        /// </summary>
        /// <param name="needData">The need data with the root in the array.</param>
        /// <param name="module">The module to set the service need data in.</param>
        void SetServiceNeedData(SourceNeedModuleDataContract[] needData, ModuleDataContract module);

        /// <summary>
        /// Sets data for the service roles tree in the specified module
        /// </summary>
        /// <param name="roleData">The role data with the root in the array.</param>
        /// <param name="module">The module to set the service role data in.</param>
        void SetServiceRoleData(SourceRoleModuleDataContract[] roleData, ModuleDataContract module);        
    }
}
