using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Offers the service task service interface to be implemented by the module.
  /// </summary>
  [ServiceContract]
  public interface IServiceTaskService
  {
    /// <summary>
    /// Sets the Service Need Data in a module.
    /// </summary>
    /// <param name="guid">Incoming guid parameter.</param>
    /// <param name="needData">Data for the source service module</param>
    /// <returns>ResponseDataContract indicating the operation state.</returns>
    [OperationContract(Action = "SetServiceNeedData")]
    [Description("Set the Service Need Data")]
    ResponseDataContract SetServiceNeedData(string guid, SourceNeedModuleDataContract[] needData);

    /// <summary>
    /// Sets the Service Role Data in a module.
    /// </summary>
    /// <param name="guid">Incoming guid parameter.</param>
    /// <param name="roleData">Data for the source service module</param>
    /// <returns>ResponseDataContract indicating the operation state.</returns>
    [OperationContract(Action = "SetServiceRoleData")]
    [Description("Set the Service Role Data")]
    ResponseDataContract SetServiceRoleData(string guid, SourceRoleModuleDataContract[] roleData);
  }
}
