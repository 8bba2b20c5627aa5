/*
 * Declares empty data contract classes that carry [DataContract] but no [DataMember]. The data
 * contract serializer therefore writes each one as an element with no children, and when reading
 * it skips any child elements it receives. No class derives from another, and
 * StaffSearchResultUserContract is the only one that holds a nested type.
 */
using System.Runtime.Serialization;

// Contracts that the query results and commands carry but whose members no code of this program
// reads or writes; their wire members are not known here, so they serialize empty.
namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// No Name or Namespace is set on these attributes, so each contract's XML name is its class
    /// name and its namespace comes from the CLR namespace; renaming or moving a class changes its
    /// wire contract.
    /// </summary>
    [DataContract]
    public class CompetenceCredentialCreateContract
    {
    }

    [DataContract]
    public class EventContract
    {
    }

    [DataContract]
    public class EventKindContract
    {
    }

    [DataContract]
    public class ImageContract
    {
    }

    [DataContract]
    public class IntegrationContract
    {
    }

    [DataContract]
    public class JsonAuditContract
    {
    }

    [DataContract]
    public class LocationContract
    {
    }

    [DataContract]
    public class LocationConditionWithLocationContract
    {
    }

    [DataContract]
    public class LoggedInDeviceCapabilitesContract
    {
    }

    [DataContract]
    public class MessageTemplateContract
    {
    }

    [DataContract]
    public class ModuleContract
    {
    }

    [DataContract]
    public class ModuleRoleContract
    {
    }

    [DataContract]
    public class OrganizationContract
    {
    }

    [DataContract]
    public class OrganizationMiniContract
    {
    }

    [DataContract]
    public class RelationalMapContract
    {
    }

    [DataContract]
    public class RtlsBadgeContract
    {
    }

    [DataContract]
    public class RtlsBadgeBatteryConditionContract
    {
    }

    [DataContract]
    public class RtlsUserContract
    {
    }

    [DataContract]
    public class ScheduledAlertContract
    {
    }

    [DataContract]
    public class ServerEndpointContract
    {
    }

    [DataContract]
    public class SourceEventContract
    {
    }

    [DataContract]
    public class SourceHostContract
    {
    }

    [DataContract]
    public class SourceLocationContract
    {
    }

    [DataContract]
    public class StaffLiteContract
    {
    }

    [DataContract]
    public class StaffSearchDeviceAddressContract
    {
    }

    [DataContract]
    public class StaffSearchResultAssignmentRoleContract
    {
    }

    /// <summary>
    /// The nested MatchingField enum declares no members, so zero, its default, is the only value
    /// it can hold without a cast.
    /// </summary>
    [DataContract]
    public class StaffSearchResultUserContract
    {
        /// <summary>
        /// The user fields a staff search can match on.
        /// </summary>
        [DataContract]
        public enum MatchingField
        {
        }
    }
}
