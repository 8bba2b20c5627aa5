using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Describes the event element service interface.
  /// </summary>
  [ServiceContract]
  public interface IEventElementService
  {
    /// <summary>
    /// Adds the specified event element.
    /// </summary>
    /// <param name="serverId">The server identifier.</param>
    /// <param name="eventElement">The event element.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "AddEventElement")]
    [Description("Add a new event element")]
    ResponseDataContract<EventElementDataContract> AddEventElement(string serverId, EventElementDataContract eventElement);

    /// <summary>
    /// Deletes the specified event element.
    /// </summary>
    /// <param name="serverId">The server identifier.</param>
    /// <param name="eventElement">The event element.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "DeleteEventElement")]
    [Description("Delete an existing event element")]
    ResponseDataContract DeleteEventElement(string serverId, EventElementDataContract eventElement);

    /// <summary>
    /// Updates the specified event element.
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventElement">The event element.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "UpdateEventElement")]
    [Description("Update an existing event element")]
    ResponseDataContract UpdateEventElement(string serverId, EventElementDataContract eventElement);
  }
}
