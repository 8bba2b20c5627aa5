using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using EventDataContract = Ascom.Unite.Modules.Services.DataContracts.EventDataContract;
using EventAssignmentDataContract = Ascom.Unite.Modules.Services.DataContracts.EventAssignmentDataContract;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for events
    /// </summary>
    public interface IEventModuleCommunicator
    {
        /// <summary>
        /// Creates a new event for the specified module
        /// </summary>
        /// <param name="event">The event to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created event with new id</returns>
        EventDataContract AddEvent(EventDataContract @event, ModuleDataContract module);

        /// <summary>
        /// Creates new events for the specified module
        /// </summary>
        /// <param name="eventsList">The events to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created events with new id</returns>
        EventDataContract[] AddEvents(EventDataContract[] eventsList, ModuleDataContract module);

        /// <summary>
        /// Deletes the event with the same Id as the supplied event
        /// </summary>
        /// <param name="event">The event that should be deleted</param>
        /// <param name="module">The current module context</param>
        void DeleteEvent(EventDataContract @event, ModuleDataContract module);

        /// <summary>
        /// Deletes the events with the same Id as the supplied events
        /// </summary>
        /// <param name="eventsList">The events that should be deleted</param>
        /// <param name="module">The current module context</param>
        void DeleteEvents(EventDataContract[] eventsList, ModuleDataContract module);

        /// <summary>
        /// Updates the event that matches the Id of the specified event in the specified module
        /// </summary>
        /// <param name="event">The updated event</param>
        /// <param name="module">The current module context</param>
        void UpdateEvent(EventDataContract @event, ModuleDataContract module);

        /// <summary>
        /// Updates the events that match the Id of the specified events in the specified module
        /// </summary>
        /// <param name="eventsList">The updated events</param>
        /// <param name="module">The current module context</param>
        void UpdateEvents(EventDataContract[] eventsList, ModuleDataContract module);


        /// <summary>
        /// Creates a new event assignment the specified module
        /// </summary>
        /// <param name="eventAssignment">The event assignment to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created event assignment with new entity id</returns>
        EventAssignmentDataContract AddEventAssignment(EventAssignmentDataContract eventAssignment, ModuleDataContract module);

        /// <summary>
        /// Creates new event assignments the specified module
        /// </summary>
        /// <param name="eventAssignmentList">The event assignments to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created event assignments with new entity id</returns>
        EventAssignmentDataContract[] AddEventAssignments(EventAssignmentDataContract[] eventAssignmentList, ModuleDataContract module);

        /// <summary>
        /// Deletes the event assignment with the same Id as the supplied event assignment
        /// </summary>
        /// <param name="eventAssignment">The event assignment that should be deleted</param>
        /// <param name="module">The current module context</param>
        void DeleteEventAssignment(EventAssignmentDataContract eventAssignment, ModuleDataContract module);

        /// <summary>
        /// Deletes the event assignments with the same Id as the supplied event assignments
        /// </summary>
        /// <param name="eventAssignmentList">The event assignments that should be deleted</param>
        /// <param name="module">The current module context</param>
        void DeleteEventAssignments(EventAssignmentDataContract[] eventAssignmentList, ModuleDataContract module);


        /// <summary>
        /// Updates the event assignment that matches the Id of the specified event assignment in the specified module
        /// </summary>
        /// <param name="eventAssignment">The updated event assignment </param>
        /// <param name="module">The current module context</param>
        void UpdateEventAssignment(EventAssignmentDataContract eventAssignment, ModuleDataContract module);

        /// <summary>
        /// Updates the event assignments that match the Id of the specified event assignments in the specified module
        /// </summary>
        /// <param name="eventAssignment">The updated event assignments </param>
        /// <param name="module">The current module context</param>
        void UpdateEventAssignments(EventAssignmentDataContract[] eventAssignment, ModuleDataContract module);
    }
}
