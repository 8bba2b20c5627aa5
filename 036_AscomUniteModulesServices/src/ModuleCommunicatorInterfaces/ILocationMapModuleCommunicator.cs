using System.ServiceModel;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for LocationMap
    /// </summary>
    [ServiceContract]
    public interface ILocationMapModuleCommunicator
    {
        /// <summary>
        /// Set location maps.
        /// </summary>
        /// <param name="locationMaps">location maps.</param>
        /// <param name="module">module the module communicator is targeting.</param>
        void SetLocationMaps(int organizationId, LocationMapDataContract[] locationMaps, ModuleDataContract module);

        /// <summary>
        /// Add location map to location maps list.
        /// </summary>
        /// <param name="locationMaps">location maps.</param>
        /// <param name="module">module the module communicator is targeting.</param>
        void AddLocationMaps(int organizationId, LocationMapDataContract[] locationMaps, ModuleDataContract module);

        /// <summary>
        /// Update a location map in location maps list.
        /// </summary>
        /// <param name="locationMaps">location maps.</param>
        /// <param name="module">module the module communicator is targeting.</param>
        void UpdateLocationMaps(LocationMapDataContract[] locationMaps, ModuleDataContract module);

        /// <summary>
        /// Delete a location map from location maps list.
        /// </summary>
        /// <param name="locationMaps">location maps.</param>
        /// <param name="module">module the module communicator is targeting.</param>
        void DeleteLocationMaps(LocationMapDataContract[] locationMaps, ModuleDataContract module);

        /// <summary>
        /// Get location map from module for the specified organization id.
        /// </summary>
        /// <param name="module">module the module communicator is targeting.</param>
        LocationMapDataContract[] GetLocationMaps(int organizationId, ModuleDataContract module);
    }
}
