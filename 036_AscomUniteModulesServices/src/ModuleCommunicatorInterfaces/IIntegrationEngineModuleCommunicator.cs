using System.ComponentModel;
using System.ServiceModel;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using IntegrationEngineDataContract = Ascom.Unite.Modules.Services.DataContracts.IntegrationEngineDataContract;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for Integration Engine
    /// </summary>
    [ServiceContract]
    public interface IIntegrationEngineModuleCommunicator
    {
        /// <summary>
        /// Sets the message prototype for the specified module.
        /// </summary>
        /// <param name="integrationEngineData">the message prototype that should be set.</param>
        /// <param name="module">The module the module communicator is targeting.</param>
        [OperationContract(Action = "SetMessagePrototype"), FaultContract(typeof(ModuleOperationServiceFault)), FaultContract(typeof(ModuleCommunicationServiceFault)), Description("Set the Message Prototype for the Integration Engine")]
        void SetMessagePrototype(IntegrationEngineDataContract integrationEngineData, ModuleDataContract module);
    }
}
