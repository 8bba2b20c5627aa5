using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Offers the integration engine service interface implemented by the module.
  /// </summary>
  [ServiceContract]
  public interface IIntegrationEngineService
  {
    /// <summary>
    /// Sets the prototype for messages that, if routed through the integration engine, should be created based on a template rather than cloned from a prototype.
    /// The supplied prototype contains instructions that can be used by an integration engine when translating between As-flat and XML-flat.
    /// The prototype is not used when translating the same dialect, so compiling of strings and other properties must be performed on module side.
    /// The templates, used when translating between as-flat and xmp-flat, uses sequential msg fields for numeric functions. It is the responsibility of the
    /// module to be able to interpret the fields in both the prototype and the original message.
    /// </summary>
    /// <param name="guid">Incoming guid parameter.</param>
    /// <param name="integrationEngineData">Data for the integration engine.</param>
    /// <returns>ResponseDataContract data containing the operation state.</returns>
    [OperationContract(Action = "SetMessagePrototype")]
    [Description("Set a message prototype for the integration engine")]
    ResponseDataContract SetMessagePrototype(string guid, IntegrationEngineDataContract integrationEngineData);
  }
}
