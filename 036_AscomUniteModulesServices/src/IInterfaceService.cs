using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Offers the interface to handle UAM interfaces
  /// </summary>
  [ServiceContract]
  public interface IInterfaceService
  {
    /// <summary>
    /// The method to get the locally known interfaces from the interface module to UAM.
    /// </summary>
    /// <returns>ResponseDataContract containing an array of all interfaces known to the interface module.</returns>
    [OperationContract(Action = "GetInterfaces")]
    [Description("Returns all interfaces")]
    ResponseDataContract<CategoryDataContract[]> GetInterfaces(string serverId);

    /// <summary>
    /// The method to add a "locally manged" interface to the interface module UAM
    /// </summary>
    /// <param name="category">The category containing the locally managed interface that shall be added by the interface module</param>
    /// <returns>ResponseDataContract indicating the opreation state and the added interface.</returns>
    [OperationContract(Action = "AddInterface")]
    [Description("Adds an interface")]
    ResponseDataContract<CategoryDataContract> AddInterface(string serverId, CategoryDataContract category);

    /// <summary>
    /// The method to update a "locally manged" interface to the interface module.
    /// </summary>
    /// <param name="category">The category containing the locally managed interface that shall be update by the interface module.</param>
    /// <returns>ResponseDataContract indicating the operation state.</returns>
    [OperationContract(Action = "UpdateInterface")]
    [Description("Updates an interface")]
    ResponseDataContract UpdateInterface(string serverId, CategoryDataContract category);

    /// <summary>
    /// The method to delete a "locally manged" interface from the interface module UAM
    /// </summary>
    /// <param name="category">The category containing the locally managed interface that shall be deleted by the interface module.</param>
    /// <returns>ResponseDataContract indicating the operation state.</returns>
    [OperationContract(Action = "DeleteInterface")]
    [Description("Deletes an interface")]
    ResponseDataContract DeleteInterface(string serverId, CategoryDataContract category);

    /// <summary>
    /// The method to lock a "locally manged" interface to the interface module UAM
    /// </summary>
    /// <param name="interfaceLocks">Containing multiple interface locks to set.</param>
    /// <returns>ResponseDataContract indicating the operation state.</returns>
    [OperationContract(Action = "SetInterfacesLock")]
    [Description("The request locks, or unlocks, an interface to UniteAM")]
    ResponseDataContract SetInterfacesLock(string serverId, InterfaceLockDataContract[] interfaceLocks);
  }
}
