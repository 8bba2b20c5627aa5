using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// The number plan service interface.
  /// </summary>
  [ServiceContract]
  public interface INumberPlanService
  {
    /// <summary>
    /// Gets the number plan.
    /// </summary>
    /// <param name="serverId">The server identifier.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "GetNumberPlanOperatingMode")]
    [Description("Gets the number plan")]
    ResponseDataContract<NumberPlanDataContract> GetNumberPlanOperatingMode(string serverId);

    /// <summary>
    /// Sets the number plan.
    /// </summary>
    /// <param name="serverId">The server identifier.</param>
    /// <param name="numberPlan">The number plan.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "SetNumberPlanOperatingMode")]
    [Description("Sets the number plan")]
    ResponseDataContract SetNumberPlanOperatingMode(string serverId, NumberPlanDataContract numberPlan);
  }
}
