using Ascom.Unite.Services.DataContracts;
using IntegrationDataContract = Ascom.Unite.Modules.Services.DataContracts.IntegrationDataContract;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for Integration
    /// </summary>
    public interface IIntegrationModuleCommunicator
    {

        /// <summary>
        /// Apply the integrations.
        /// </summary>
        /// <param name="template">integrations that should be applied.</param>
        /// <param name="module">The module the module communicator is targeting.</param>
        void ApplyIntegration(IntegrationDataContract template, ModuleDataContract module);
        /// <summary>
        /// Same as ApplyIntegration but also passes an IntegrationInfoDataContract; the target
        /// module decides which of the two it supports.
        /// </summary>
        void ApplyIntegration2(IntegrationDataContract template, IntegrationInfoDataContract info, ModuleDataContract module);



        /// <summary>
        /// To get Integration.
        /// </summary>
        /// <param name="type">The kind of integration to get</param>
        /// <param name="module">The module the module communicator is targeting.</param>
        IntegrationDataContract GetIntegration(IntegrationRestoreType type, ModuleDataContract module);
    }
}
