using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// Values stored in Team.Kind. The team without a kind is the area's unaffiliated
    /// ("None") team.
    /// </summary>
    public static class TeamKind
    {
        public const int None = 0;
        public const int Undefined = None;
        public const int CommonTeam = None;
        public const int Local = None;
    }

    /// <summary>
    /// Values stored in MessagingGroup.SendKind; numerically equal to MessagingGroupSendKindDataContract.
    /// </summary>
    public static class MessagingGroupSendKind
    {
        public const int Broadcast = 0;
        public const int Multicast = 1;
        public const int Sequential = 2;
        public const int Settings = 3;
        public const int ParallelPaging = (int)MessagingGroupSendKindDataContract.Parallel;
    }

    /// <summary>
    /// Values stored in RelationalMap.Kind.
    /// </summary>
    public static class RelationalMapKind
    {
        public const MapKind Location = MapKind.Location;
        public const MapKind Organization = MapKind.Organization;
        public const MapKind NurseCall = MapKind.DepartmentNurseCallIntegration;
    }

    /// <summary>
    /// Values stored in Organization.Kind; numerically equal to OrganizationKindDataContract.
    /// </summary>
    public enum OrganizationKind
    {
        Department = 0,
        Unit = 1,
        Custom = 2,
        Site = 3,
    }

    /// <summary>
    /// Values stored in IntegrationTemplate.IntegrationKind.
    /// </summary>
    public static class IntegrationKind
    {
        public const int NurseCall = (int)IntegrationKindDataContract.Telligence;
        public const int CareProvider = 25;
        public const int CRM = 26;
    }

    /// <summary>
    /// Values stored in ModuleInformation.ModuleKind and returned by Module.GetKind(): the EHR
    /// integrations run on the Mirth integration engine.
    /// </summary>
    public static class ModuleKind
    {
        public const int EhrSync = (int)ModuleTypeDataContract.Mirth;
        public const int MirthConnect = (int)ModuleTypeDataContract.Mirth;
    }

    public static class ApplicationModuleKind
    {
        public const int UspServer = 11;
    }

    /// <summary>
    /// Values stored in Location.Kind; numerically equal to LocationKindDataContract.
    /// </summary>
    public static class LocationKind
    {
        public const int Floor = (int)LocationKindDataContract.Floor;
        public const int MessagingDevice = 100;
    }

    public static class LocationKinds
    {
        public const int Area = (int)LocationKindDataContract.DutyArea;
        public const int Group = (int)LocationKindDataContract.Group;
    }

    /// <summary>
    /// Values stored in DeviceAddress.Kind.
    /// </summary>
    public static class DeviceAddressKind
    {
        public const int Phone = 1;
        public const int DimeApp = 4;
    }

    /// <summary>
    /// Values stored in UserAssignment.AssignmentsBlobKind.
    /// </summary>
    public static class AssignmentsBlobKind
    {
        public const int NoAssignment = 0;
        public const int AssignmentDataContractListProtobuf = 1;
        public const int ExportedVersionForClientOnly = 2;
    }

    /// <summary>
    /// Values stored in DeviceTypeWithCategory.ShareKind; numerically equal to DeviceShareKindDataContract.
    /// </summary>
    public static class ShareKind
    {
        public const int Shared = (int)DeviceShareKindDataContract.Shared;
    }

    public static class Enumerators
    {
        /// <summary>
        /// Values stored in UserAssignment.AssignmentsBlobKind for the protobuf blob versions.
        /// </summary>
        public static class ProtoSerializationKind
        {
            public const int Version1 = AssignmentsBlobKind.AssignmentDataContractListProtobuf;
        }
    }

    /// <summary>
    /// Fixed identifiers used when a location has no value of its own.
    /// </summary>
    public enum LocationIdentifiers
    {
        SiteId = 1,
    }
}
