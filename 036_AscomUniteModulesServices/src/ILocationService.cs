using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Offers the location service to be implemented by the module.
  /// </summary>
  [ServiceContract]
  public interface ILocationService
  {
    /// <summary>
    /// Sets the complete location tree for the organization zero. Old locations are removed.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the Unite server.</param>
    /// <param name="locations">The array of location data contract.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the state of the operation.</returns>
    [OperationContract(Action = "SetLocations")]
    [Description("Sets the complete location tree")]
    ResponseDataContract SetLocationTreeV1(string serverId, LocationDataContractV1[] locations);

    /// <summary>
    /// Sets the complete location tree for the organization one. Old locations are removed.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the Unite server.</param>
    /// <param name="locations">The array of location data contract.</param >
    /// <param name="hosts">The array of location data contract.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the state of the operation.</returns>
    [OperationContract(Action = "SetLocations2")]
    [Description("Sets the complete location tree")]
    ResponseDataContract SetLocationTree(string serverId, LocationDataContractV3And4[] locations, HostDataContract[] hosts);

    /// <summary>
    /// Sets the complete location tree for the supplied organization.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the Unite server.</param>
    /// <param name="locations">The array of location data contract.</param>
    /// <param name="hosts">The array of location data contract.</param>
    /// <param name="organizationId">The organization Id to set locations.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the state of the operation.</returns>
    [OperationContract(Action = "SetLocations3")]
    [Description("Sets the location tree for an organization")]
    ResponseDataContract SetLocationTreeForOrganization(string serverId, LocationDataContractV5[] locations, HostDataContract[] hosts, int organizationId);

    /// <summary>
    /// Sets the complete location tree for the supplied organization including swing information.
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the Unite server.</param>
    /// <param name="locations">The array of location data contract.</param>
    /// <param name="hosts">The array of location data contract.</param>
    /// <param name="organizationId">The organization Id to set locations.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the state of the operation.</returns>
    [OperationContract(Action = "SetLocations4")]
    [Description("Sets the location tree for an organization including swing information")]
    ResponseDataContract SetLocationTreeWithSwingInfoForOrganization(string serverId, LocationDataContract[] locations, HostDataContract[] hosts, int organizationId);

    /// <summary>
    /// Update the specified locations.
    /// </summary>
    /// <param name="serverId">The server identifier.</param>
    /// <param name="locations">The locations.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "UpdateLocations")]
    [Description("Sets the location tree for an organization")]
    ResponseDataContract UpdateLocations(string serverId, LocationDataContract[] locations);

    /// <summary>
    /// Sets swing locations
    /// </summary>
    /// <param name="serverId">The identifier used when contacting the Unite server.</param>
    /// <param name="swingLocations">The array of swing location data contract.</param>
    /// <returns>The dynamically configurable property of this particular operation containing the state of the operation.</returns>
    [OperationContract(Action = "SetSwingLocations")]
    [Description("Sets swing locations")]
    ResponseDataContract SetSwingLocations(string serverId, SwingLocationDataContract[] swingLocations);
  }
}
