/*
 * Declares the WCF contract through which a caller, naming a server by serverId, reads a source's
 * topology: events, locations, organizations, hosts, related devices, roles and needs. Every
 * result comes wrapped in a ResponseDataContract. Events, locations, roles and needs are read in
 * two steps, first an id list and then data for chosen ids. Organizations, hosts and related
 * devices return their whole set in one call.
 */
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;
using Ascom.Unite.Modules.Services.DataContracts;

namespace Ascom.Unite.Modules.Services
{
    /// <summary>
    /// WCF service contract for source topology interface
    /// </summary>
    [ServiceContract]
    public interface ISourceTopology
    {
        /// <summary>
        /// Each Action string is fixed here, so renaming the C# method does not change the action
        /// name that clients call.
        /// </summary>
        [OperationContract(Action = "GetSourceEventIdList"),
        Description("Get the list of EventIds from this source")]
        ResponseDataContract<int[]> GetSourceEventIdList(string serverId);

        /// <summary>
        /// Expects ids such as those GetSourceEventIdList returns; the same id-list-then-data
        /// pairing holds for locations, roles and needs.
        /// </summary>
        [OperationContract(Action = "GetSourceEventData"),
        Description("Get the event data for a list of EventIds from this source")]
        ResponseDataContract<SourceEventModuleDataContract[]> GetSourceEventData(string serverId, int[] eventIds);

        [OperationContract(Action = "GetSourceLocationIdList"),
        Description("Get the list of LocationIds from this source")]
        ResponseDataContract<int[]> GetSourceLocationIdList(string serverId);

        [OperationContract(Action = "GetSourceLocationData"),
        Description("Get the location data for a list of LocationIds from this source")]
        ResponseDataContract<SourceLocationModuleDataContract[]> GetSourceLocationData(string serverId, int[] locationIds);

        /// <summary>
        /// Has no id parameter, so each call returns every organization; the same holds for hosts
        /// and related devices.
        /// </summary>
        [OperationContract(Action = "GetSourceOrganizations"),
        Description("Get the organizations from this source")]
        ResponseDataContract<SourceOrganizationModuleDataContract[]> GetSourceOrganizations(string serverId);

        [OperationContract(Action = "GetSourceHosts"),
        Description("Get the hosts from this source")]
        ResponseDataContract<SourceHostModuleDataContract[]> GetSourceHosts(string serverId);

        [OperationContract(Action = "GetRelatedDevices"),
        Description("Get the related devices from this source")]
        ResponseDataContract<RelatedDeviceModuleDataContract[]> GetRelatedDevices(string serverId);

        [OperationContract(Action = "GetSourceRoleIdList"),
        Description("Get the list of RoleIds from this source")]
        ResponseDataContract<int[]> GetSourceRoleIdList(string serverId);

        /// <summary>
        /// Unlike organizations and hosts, roles are filtered by the roleIds passed in, as events
        /// are.
        /// </summary>
        [OperationContract(Action = "GetSourceRoleData"),
        Description("Get the roles from this source")]
        ResponseDataContract<SourceRoleModuleDataContract[]> GetSourceRoleData(string serverId, int[] roleIds);

        [OperationContract(Action = "GetSourceNeedIdList"),
        Description("Get the list of NeedIds from this source")]
        ResponseDataContract<int[]> GetSourceNeedIdList(string serverId);

        [OperationContract(Action = "GetSourceNeedData"),
        Description("Get the needs from this source")]
        ResponseDataContract<SourceNeedModuleDataContract[]> GetSourceNeedData(string serverId, int[] needIds);
    }
}
