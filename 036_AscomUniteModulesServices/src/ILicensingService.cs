using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Describes the licensing service interface.
  /// </summary>
  [ServiceContract]
  public interface ILicensingService
  {
    /// <summary>
    /// Get license role for module
    /// </summary>
    /// <returns>Returns a ResponseDataContract object with license role id</returns>
    [OperationContract(Action = "GetLicenseRole")]
    [Description("Gets the license role of the module.")]
    ResponseDataContract<int> GetLicenseRole(string serverId);

    /// <summary>
    /// Set license server
    /// </summary>
    /// <returns>Returns a ResponseDataContract object</returns>
    [OperationContract(Action = "SetLicenseServer")]
    [Description("Sets the license server.")]
    ResponseDataContract SetLicenseServer(string serverId, int moduleKey, string[] clientAddresses);

    /// <summary>
    /// Set license client
    /// </summary>
    /// <returns>Returns a ResponseDataContract object</returns>
    [OperationContract(Action = "SetLicenseClient")]
    [Description("Sets the license client.")]
    ResponseDataContract SetLicenseClient(string serverId, string serverAddress);
  }
}
