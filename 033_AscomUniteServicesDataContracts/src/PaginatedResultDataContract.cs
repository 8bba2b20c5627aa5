/*
 * Defines one generic page shape and many closed subclasses of it. The base carries TotalCount,
 * BatchCount and Index as plain ints, and Result as the items. Each subclass fixes the element
 * type and adds no members, so every page has the same four fields with a different item type. The
 * subclasses marked [DataContract] get their contract name from the class name rather than from a
 * generated generic name.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Paginated list.
    /// </summary>
    [DataContract]
    public class PaginatedResultDataContract<T>
    {
        /// <summary>
        /// Not computed from Result. It keeps whatever the producer assigns, and is 0 if nothing is
        /// set.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// Independent of Result, so BatchCount and the number of items actually in Result can
        /// differ.
        /// </summary>
        [DataMember]
        public int BatchCount { get; set; }

        /// <summary>
        /// No range is enforced. A negative or too-large Index passes through unchanged.
        /// </summary>
        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// Null unless assigned. The serializer enumerates it while writing, so a deferred query
        /// runs at that moment, and any exception it throws happens during serialization.
        /// </summary>
        [DataMember]
        public IEnumerable<T> Result { get; set; }
    }

    [DataContract]
    public class UserSearchResultDataContract :
        PaginatedResultDataContract<UserDataContract>
    {
    }

    [DataContract]
    public class SyncUserSearchResultDataContract :
        PaginatedResultDataContract<SyncUserDataContract>
    {
    }

    /// <summary>
    /// A page of plain Guid values instead of contract objects.
    /// </summary>
    [DataContract]
    public class GuidResultDataContract :
        PaginatedResultDataContract<Guid>
    {
    }

    /// <summary>
    /// Uses the same element type as MessagingGroupSearchResultDataContract below, but the two are
    /// distinct types, and one cannot be passed where the other is expected.
    /// </summary>
    [DataContract]
    public class MessagingGroupResultDataContract :
        PaginatedResultDataContract<MessagingGroupDataContract>
    {
    }

    [DataContract]
    public class LocationResultDataContract :
        PaginatedResultDataContract<LocationDataContract>
    {
    }

    [DataContract]
    public class LocationResultExDataContract :
        PaginatedResultDataContract<LocationExDataContract>
    {
    }

    [DataContract]
    public class SiteResultDataContract :
        PaginatedResultDataContract<SiteDataContract>
    {
    }

    [DataContract]
    public class DeviceTypeResultDataContract :
        PaginatedResultDataContract<DeviceTypeDataContract>
    {
    }

    [DataContract]
    public class CategoryResultDataContract :
        PaginatedResultDataContract<CategoryDataContract>
    {
    }

    [DataContract]
    public class DeviceTypeWithCategoryResultDataContract :
        PaginatedResultDataContract<DeviceTypeWithCategoryDataContract>
    {
    }

    [DataContract]
    public class RoleResultDataContract :
        PaginatedResultDataContract<RoleDataContract>
    {
    }

    [DataContract]
    public class RoleAssociationResultDataContract :
        PaginatedResultDataContract<RoleAssociationDataContract>
    {
    }

    [DataContract]
    public class OrganizationScopeResultDataContract :
        PaginatedResultDataContract<OrganizationScopeDataContract>
    {
    }

    [DataContract]
    public class AccessRightGroupResultDataContract :
        PaginatedResultDataContract<AccessRightGroupDataContract>
    {
    }

    [DataContract]
    public class ClaimResultDataContract :
        PaginatedResultDataContract<ClaimDataContract>
    {
    }

    [DataContract]
    public class OrganizationResultDataContract :
        PaginatedResultDataContract<OrganizationDataContract>
    {
    }

    [DataContract]
    public class OrganizationExResultDataContract :
        PaginatedResultDataContract<OrganizationExDataContract>
    {
    }

    [DataContract]
    public class RelatedDeviceResultDataContract :
        PaginatedResultDataContract<RelatedDeviceDataContract>
    {
    }

    /// <summary>
    /// Each of the module-related pages (modules, synchronizations and faults) wraps its own
    /// element contract, and their fields are not merged.
    /// </summary>
    [DataContract]
    public class ModuleResultDataContract :
        PaginatedResultDataContract<ModuleDataContract>
    {
    }

    [DataContract]
    public class ModuleSynchronizationResultDataContract :
        PaginatedResultDataContract<ModuleSynchronizationDataContract>
    {
    }

    [DataContract]
    public class ModuleFaultResultDataContract :
        PaginatedResultDataContract<ModuleFaultDataContract>
    {
    }

    /// <summary>
    /// A page of plain DateTime values.
    /// </summary>
    [DataContract]
    public class DateTimeResultDataContract :
        PaginatedResultDataContract<DateTime>
    {
    }

    [DataContract]
    public class NumberPlanResultDataContract :
        PaginatedResultDataContract<NumberPlanDataContract>
    {
    }

    /// <summary>
    /// This subclass and the five after it are not marked [DataContract], unlike the others. Their
    /// members come only from the attributed base.
    /// </summary>
    public class MessagingGroupSearchResultDataContract :
        PaginatedResultDataContract<MessagingGroupDataContract>
    {
    }

    /// <summary>
    /// The class name says role, but the elements are AssignmentRoleInGroupDataContract.
    /// </summary>
    public class AssignmentRoleSearchResultDataContract :
        PaginatedResultDataContract<AssignmentRoleInGroupDataContract>
    {
    }

    public class UniteMessageResultDataContract :
        PaginatedResultDataContract<UniteMessageDataContract>
    {
    }

    /// <summary>
    /// The broadcast, multicast and sequential sync group pages differ only in their element type.
    /// </summary>
    public class SyncBroadcastMessagingGroupSearchResultDataContract :
        PaginatedResultDataContract<SyncBroadcastMessagingGroupDataContract>
    {
    }

    public class SyncMulticastMessagingGroupSearchResultDataContract :
        PaginatedResultDataContract<SyncMulticastMessagingGroupDataContract>
    {
    }

    public class SyncSequentialMessagingGroupSearchResultDataContract :
        PaginatedResultDataContract<SyncSequentialMessagingGroupDataContract>
    {
    }

    [DataContract]
    public class UniteMessageArchiveItemResultDataContract :
        PaginatedResultDataContract<UniteMessageArchiveItemDataContract>
    {
    }

    [DataContract]
    public class SourceEventResultDataContract :
        PaginatedResultDataContract<SourceEventDataContract>
    {
    }

    [DataContract]
    public class SourceLocationResultDataContract :
        PaginatedResultDataContract<SourceLocationDataContract>
    {
    }

    [DataContract]
    public class SourceOrganizationResultDataContract :
        PaginatedResultDataContract<SourceOrganizationDataContract>
    {
    }

    [DataContract]
    public class RtlsBadgeResultDataContract :
        PaginatedResultDataContract<RtlsBadgeDataContract>
    {
    }

    /// <summary>
    /// The class name says title search, but the elements are CompetenceTitleDataContract.
    /// </summary>
    [DataContract]
    public class TitleSearchResultDataContract :
    PaginatedResultDataContract<CompetenceTitleDataContract>
    {
    }

    [DataContract]
    public class WorkShiftResultDataContract :
     PaginatedResultDataContract<WorkShiftDataContract>
    {
    }
}
