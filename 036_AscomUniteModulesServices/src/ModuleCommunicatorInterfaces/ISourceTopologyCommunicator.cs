using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Defines the interface for source topology implmentations
    /// </summary>
    public interface ISourceTopologyCommunicator
    {
        /// <summary>
        /// Gets the list of EventIds from this source
        /// </summary>
        /// <param name="module">The module.</param>
        int[] GetSourceEventIdList(ModuleDataContract module);

        /// <summary>
        /// Gets the event data for a list of EventIds from this source
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="eventIds">Array of eventIds to get data for</param>
        SourceEventModuleDataContract[] GetSourceEventData(ModuleDataContract module, int[] eventIds);

        /// <summary>
        /// Gets the list of LocationIds from this source
        /// </summary>
        /// <param name="module">The module.</param>
        int[] GetSourceLocationIdList(ModuleDataContract module);

        /// <summary>
        /// Gets the location data for a list of LocationIds from this source
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="locationIds">Array of locationIds to get data for</param>
        SourceLocationModuleDataContract[] GetSourceLocationData(ModuleDataContract module, int[] locationIds);

        /// <summary>
        /// Gets the organizations from this source
        /// </summary>
        /// <param name="module">The module.</param>
        SourceOrganizationModuleDataContract[] GetSourceOrganizations(ModuleDataContract module);

        /// <summary>
        /// Gets the hosts from this source
        /// </summary>
        /// <param name="module">The module.</param>
        SourceHostModuleDataContract[] GetSourceHosts(ModuleDataContract module);

        /// <summary>
        /// Gets the list of RoleIds from this source
        /// </summary>
        /// <param name="module">The module.</param>
        int[] GetSourceRoleIdList(ModuleDataContract module);

        /// <summary>
        /// Gets the roles from this source
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="roleIds">Array of roleIds to get data for</param>
        SourceRoleModuleDataContract[] GetSourceRoleData(ModuleDataContract module, int[] roleIds);

        /// <summary>
        /// Gets the list of NeedIds from this source
        /// </summary>
        /// <param name="module">The module.</param>
        int[] GetSourceNeedIdList(ModuleDataContract module);

        /// <summary>
        /// Gets the needs from this source
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="needIds">Array of needIds to get data for</param>
        SourceNeedModuleDataContract[] GetSourceNeedData(ModuleDataContract module, int[] needIds);

        /// <summary>
        /// Gets the related devices from this source
        /// </summary>
        /// <param name="module">The module.</param>
        RelatedDeviceModuleDataContract[] GetRelatedDevices(ModuleDataContract module);

    }
}
