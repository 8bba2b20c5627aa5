using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using LocationDataContract = Ascom.Unite.Modules.Services.DataContracts.LocationDataContract;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for locations
    /// </summary>
    public interface ILocationModuleCommunicator
    {
        /// <summary>
        /// Sets location tree data for the specified module using protocol version 1
        /// </summary>
        /// <param name="locations">location data with the root in the array</param>
        /// <param name="module">specified module which information will be set</param>
        void SetLocationTreeV1(LocationDataContractV1[] locations, ModuleDataContract module);


        /// <summary>
        /// Sets location tree data for the specified module using protocol version 3 and 4
        /// </summary>
        /// <param name="locations">location data with the root in the array</param>
        /// <param name="hosts">the host data</param>
        /// <param name="module">specified module which information will be set</param>
        void SetLocationTree(LocationDataContractV3And4[] locations, HostDataContract[] hosts, ModuleDataContract module);    
        
        /// <summary>
        /// Sets location tree data for the specified module using protocol version 5 and above
        /// </summary>
        /// <param name="locations">location data with the root in the array</param>
        /// <param name="hosts">the host data</param>
        /// <param name="organizationId">the Organization id</param>
        /// <param name="module">specified module which information will be set</param>
        void SetLocationTreeForOrganization(LocationDataContractV5[] locations, HostDataContract[] hosts, int organizationId, ModuleDataContract module);   
        
        /// <summary>
        /// Sets location tree data for the specified module with swing info using protocol version 6 and above
        /// </summary>
        /// <param name="locations">location data with the root in the array</param>
        /// <param name="hosts">the host data</param>
        /// <param name="organizationId">the Organization id</param>
        /// <param name="module">specified module which information will be set</param>
        void SetLocationTreeWithSwingInfoForOrganization(LocationDataContract[] locations, HostDataContract[] hosts, int organizationId, ModuleDataContract module);
        
        /// <summary>
        /// Updates locations for specific module.        
        /// </summary>
        /// <param name="locations">array of locations which will be updated</param>
        /// <param name="module">specified module which information will be set</param>
        void UpdateLocations(LocationDataContract[] locations, ModuleDataContract module);
        
        /// <summary>
        /// Sets swing locations data for the specified module with swing info.
        /// </summary>
        /// <param name="swingLocations">swing location data</param>
        /// <param name="module">specified module which information will be set</param>
        bool SetSwingLocations(SwingLocationDataContract[] swingLocations, ModuleDataContract module);
    }
}
