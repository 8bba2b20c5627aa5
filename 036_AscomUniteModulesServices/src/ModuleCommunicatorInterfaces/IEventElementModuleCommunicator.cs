using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using EventElementDataContract = Ascom.Unite.Modules.Services.DataContracts.EventElementDataContract;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for event elements
    /// </summary>
    public interface IEventElementModuleCommunicator
    {
        /// <summary>
        /// Creates a new event element for the specified module
        /// </summary>
        /// <param name="eventElement">The event element to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created event element with new id</returns>
        EventElementDataContract AddEventElement(EventElementDataContract eventElement, ModuleDataContract module);

        /// <summary>
        /// Deletes the event element/// </summary>
        /// <param name="eventElement">The event element that should be deleted with event Id and event part element Id</param>
        /// <param name="module">The current module context</param>
        void DeleteEventElement(EventElementDataContract eventElement, ModuleDataContract module);

        /// <summary>
        /// Updates the event element that matches the Id of the specified event element in the specified module
        /// </summary>
        /// <param name="eventElement">The event element to update with new event part element Id</param>
        /// <param name="module">The current module context</param>
        void UpdateEventElement(EventElementDataContract eventElement, ModuleDataContract module);
    }
}
