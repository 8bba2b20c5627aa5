using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Offers the integration service interface to be implemented by the module.
  /// </summary>
  [ServiceContract]
  public interface IIntegrationService
  {
    /// <summary>
    /// Applies the supplied integration template.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the Unite server.</param>
    /// <param name="template">The template containing all the messages to translate.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the state of the applied template.</returns>
    [OperationContract(Action = "ApplyIntegration")]
    [Description("Apply the supplied integration template")]
    ResponseDataContract ApplyIntegration(string serverId, IntegrationDataContract template);

    /// <summary>
    /// Applies the supplied integration template.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the Unite server.</param>
    /// <param name="template">The template containing all the messages to translate.</param>
    /// <param name="info">The integration information.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the state of the applied template.</returns>
    [OperationContract(Action = "ApplyIntegration2")]
    [Description("Apply the supplied integration template")]
    ResponseDataContract ApplyIntegration2(string serverId, IntegrationDataContract template, IntegrationInfoDataContract info);

    /// <summary>
    /// Gets the integration currently in use.
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="type">The type.</param>
    /// <returns>The integration currently in use.</returns>
    [OperationContract(Action = "GetIntegration")]
    [Description("Get the Integration")]
    ResponseDataContract<IntegrationDataContract> GetIntegration(string serverId, int type);
  }
}
