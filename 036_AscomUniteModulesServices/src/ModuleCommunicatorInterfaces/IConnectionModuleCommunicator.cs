using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Defines the interface for endpoint communicators
    /// </summary>
    public interface IConnectionModuleCommunicator
    {
        /// <summary>
        /// Initializes the module.
        /// <para/>
        /// The function is called immediately after after module is created by Modulemanager
        /// </summary>
        void Initialize(ModuleDataContract module);

        /// <summary>
        /// Returns the list of protocol versions that the Module is capable of using. This would be
        /// returned by the SupportedAPIVersions property of IServerInformation
        /// </summary>
        /// <param name="module">The module</param>       
        /// <returns>a list of protocol version supported</returns>
        int[] GetVersions(ModuleDataContract module);

        /// <summary>
        /// Returns the capabilities of a module
        /// </summary>
        /// <param name="module">The module</param>    
        /// <returns>a module capability</returns>
        global::Ascom.Unite.Modules.Services.DataContracts.CapabilityDataContract GetModuleCapabilities(ModuleDataContract module);

        /// <summary>
        /// Connects the communicator to a module using the specified version (of the protocol)
        ///
        /// </summary>
        /// <param name="capability">the capability to the connect to</param>
        /// <param name="module">the module to connect to</param>
        void Connect(global::Ascom.Unite.Services.DataContracts.CapabilityDataContract capability, ModuleDataContract module);

        /// <summary>
        /// Disconnects the communication
        /// </summary>
        /// <param name="module">the module to disconnect</param>
        void Disconnect(ModuleDataContract module);

        /// <summary>
        /// Keeps the communication alive to prohibit the module embedded comminication timeout
        /// takes effect
        /// </summary>
        /// <param name="module">the module of which want to keep alive</param>
        void KeepAlive(ModuleDataContract module);
    }
}
