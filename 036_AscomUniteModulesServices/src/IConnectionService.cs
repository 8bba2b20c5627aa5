using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Offers the connection lifecycle interface implemented by the module.
  /// </summary>
  [ServiceContract]
  public interface IConnectionService
  {
    /// <summary>
    /// Gets the capabilities the module has to offer.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the ASCOM Unite server.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the capabilities of the module.</returns>
    [OperationContract(Action = "GetCapabilitiesV1")]
    [Description("Returns the capabilities of the module")]
    ResponseDataContract<CapabilityDataContract> GetModuleCapabilities(string serverId);

    /// <summary>
    /// Gets the versions supported by the service, as both server and module versions have to be equal for the negotiation to work.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the ASCOM Unite server.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the versions to negotiate.</returns>
    [OperationContract(Action = "GetVersions")]
    [Description("Get a list of available api versions from the module")]
    ResponseDataContract<int[]> GetVersions(string serverId);

    /// <summary>
    /// Method used for connecting to the module.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the ASCOM Unite server.</param>
    /// <param name="version">The version being negotiated. Needs to be the same on both server and module.</param>
    /// <param name="connection">The connection data contract of the connection being established.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the connection result.</returns>
    [OperationContract(Action = "Connect")]
    [Description("Initiates a connection to the module")]
    ResponseDataContract Connect(string serverId, int version, ConnectionDataContract connection);

    /// <summary>
    /// Sends a keep alive message to the module to keep the connection from timing out.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the ASCOM Unite server.</param>
    [OperationContract(Action = "KeepAlive")]
    [Description("Function to mark the module connection as still active")]
    ResponseDataContract KeepAlive(string serverId);

    /// <summary>
    /// Disconnects from the module, releasing the connection. Reconnect is required to keep communication.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the ASCOM Unite server.</param>
    [OperationContract(Action = "Disconnect")]
    [Description("Disconnect from the module")]
    ResponseDataContract Disconnect(string serverId);
  }
}
