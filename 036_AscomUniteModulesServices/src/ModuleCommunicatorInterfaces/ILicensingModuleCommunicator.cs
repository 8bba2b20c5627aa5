using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module side of licensing: reads the module's license role and points it at a license server
    /// or client.
    /// </summary>
    public interface ILicensingModuleCommunicator
    {
        /// <summary>
        /// get license role
        /// </summary>
        /// <param name="module">our module</param>
        int GetLicenseRole(ModuleDataContract module);

        /// <summary>
        /// Set license server
        /// </summary>
        void SetLicenseServer(int moduleKey, string[] clientAddresses, ModuleDataContract module);

        /// <summary>
        /// Set license client
        /// </summary>
        void SetLicenseClient(string serverAddress, ModuleDataContract module);
    }
}
