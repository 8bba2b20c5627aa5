/*
 * Declares the WCF service contract that a module implements for location maps. Each operation
 * takes a guid string and answers with a ResponseDataContract, and the SOAP action names match the
 * method names. Set, Add and Get are scoped by an organization id.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Offers the location map interface
  /// </summary>
  [ServiceContract]
  public interface ILocationMapService
  {
    /// <summary>
    /// The method to lock or unlock a location map ability
    /// </summary>
    /// <returns>ResponseDataContract indicating the opreation state</returns>
    [OperationContract(Action = "SetLocationMaps")]
    [Description("Set the Location Maps in a module")]
    ResponseDataContract SetLocationMaps(string guid, int organizationId, LocationMapDataContract[] locationMaps);

    /// <summary>
    /// Takes an organization id, as SetLocationMaps does.
    /// </summary>
    [OperationContract(Action = "AddLocationMaps")]
    [Description("Add Location Maps to the module")]
    ResponseDataContract AddLocationMaps(string guid, int organizationId, LocationMapDataContract[] locationMaps);

    /// <summary>
    /// Has no organization parameter, so only the guid and the maps array reach the module.
    /// </summary>
    [OperationContract(Action = "DeleteLocationMaps")]
    [Description("Delete Location Maps from a module")]
    ResponseDataContract DeleteLocationMaps(string guid, LocationMapDataContract[] locationMaps);

    /// <summary>
    /// Like DeleteLocationMaps, takes no organization id.
    /// </summary>
    [OperationContract(Action = "UpdateLocationMaps")]
    [Description("Update Location Maps a module")]
    ResponseDataContract UpdateLocationMaps(string guid, LocationMapDataContract[] locationMaps);

    /// <summary>
    /// The generic response carries the location map array for the given organization.
    /// </summary>
    [OperationContract(Action = "GetLocationMaps")]
    [Description("Get Location Maps from a module, by Organization")]
    ResponseDataContract<LocationMapDataContract[]> GetLocationMaps(string guid, int organizationId);
  }
}
