using Ascom.Unite.Modules.Services.DataContracts;
using System.ComponentModel;
using System.ServiceModel;

namespace Ascom.Unite.Modules.Services
{
  /// <summary>
  /// Describes the event service interface.
  /// </summary>
  [ServiceContract]
  public interface IEventService
  {
    /// <summary>
    /// Adds the specified event.
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="event">The event.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "AddEvent")]
    [Description("Add a new event")]
    ResponseDataContract<EventDataContract> AddEvent(string serverId, EventDataContract @event);

    /// <summary>
    /// Adds the specified event.
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventList">The eventList.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "AddEvent2")]
    [Description("Add a list of new events")]
    ResponseDataContract<EventDataContract[]> AddEvent2(string serverId, EventDataContract[] eventList);

    /// <summary>
    /// Deletes the specified event.
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="event">The event.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "DeleteEvent")]
    [Description("Delete an existing event")]
    ResponseDataContract DeleteEvent(string serverId, EventDataContract @event);

    /// <summary>
    /// Deletes the specified list of events.
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventList">The eventList.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "DeleteEvent2")]
    [Description("Delete a list of existing events")]
    ResponseDataContract DeleteEvent2(string serverId, EventDataContract[] eventList);

    /// <summary>
    /// Updates the specified event.
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="event">The event.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "UpdateEvent")]
    [Description("Update an existing event")]
    ResponseDataContract UpdateEvent(string serverId, EventDataContract @event);

    /// <summary>
    /// Updates the specified event.
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventList">The eventList.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "UpdateEvent2")]
    [Description("Update existing events")]
    ResponseDataContract UpdateEvent2(string serverId, EventDataContract[] eventList);

    /// <summary>
    /// Add event assignment
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventAssignment">The eventAssignment.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "AddEventAssignment")]
    [Description("Add a new event assignment")]
    ResponseDataContract<EventAssignmentDataContract> AddEventAssignment(string serverId, EventAssignmentDataContract eventAssignment);

    /// <summary>
    /// Add event assignment list
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventAssignmentList">The eventAssignmentList.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "AddEventAssignment2")]
    [Description("Add list of event assignments")]
    ResponseDataContract<EventAssignmentDataContract[]> AddEventAssignment2(string serverId, EventAssignmentDataContract[] eventAssignmentList);

    /// <summary>
    /// Deletes the event assignment
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventAssignment">The eventAssignment.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "DeleteEventAssignment")]
    [Description("Delete an existing event assignment")]
    ResponseDataContract DeleteEventAssignment(string serverId, EventAssignmentDataContract eventAssignment);

    /// <summary>
    /// Deletes the event assignment list
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventAssignmentList">The eventAssignmentList.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "DeleteEventAssignment2")]
    [Description("Delete a list of existing event assignments")]
    ResponseDataContract DeleteEventAssignment2(string serverId, EventAssignmentDataContract[] eventAssignmentList);

    /// <summary>
    /// Updates the event assignment
    /// </summary>
    /// <param name="serverId">The server ID.</param>
    /// <param name="eventAssignment">The eventAssignment.</param>
    /// <returns>Returns a ResponseDataContract object.</returns>
    [OperationContract(Action = "UpdateEventAssignment")]
    [Description("Update an existing event assignment")]
    ResponseDataContract UpdateEventAssignment(string serverId, EventAssignmentDataContract eventAssignment);

    /// <summary>
    /// Update an event assignment list
    /// </summary>
    [OperationContract(Action = "UpdateEventAssignment2")]
    [Description("Update a list of existing event assignments")]
    ResponseDataContract UpdateEventAssignment2(string serverId, EventAssignmentDataContract[] eventAssignmentList);
  }
}
