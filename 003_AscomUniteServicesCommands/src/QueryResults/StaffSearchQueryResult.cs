/*
 * Staff search result carrying three separate lists, users, device addresses and assignment roles,
 * each with its own total, batch and index counters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults
{
    /// <summary>
    /// Represents stuff returned from an staff search.
    /// </summary>
    [DataContract]
    public class StaffSearchQueryResult : QueryResult
    {
        [DataMember]
        public IEnumerable<StaffSearchResultUserContract> Users { get; set; }

        [DataMember]
        public IEnumerable<StaffSearchDeviceAddressContract> DeviceAddresses { get; set; }

        [DataMember]
        public IEnumerable<StaffSearchResultAssignmentRoleContract> AssignmentRoles { get; set; }

        /// <summary>
        /// Paging counters for Users only; they are independent of the device and role counters, so
        /// each list can be paged on its own.
        /// </summary>
        [DataMember]
        public int UserTotalCount { get; set; }

        [DataMember]
        public int UserBatchCount { get; set; }

        [DataMember]
        public int UserIndex { get; set; }

        /// <summary>
        /// Paging counters for DeviceAddresses, set apart from the user counters.
        /// </summary>
        [DataMember]
        public int DeviceTotalCount { get; set; }

        [DataMember]
        public int DeviceBatchCount { get; set; }

        [DataMember]
        public int DeviceIndex { get; set; }

        /// <summary>
        /// Paging counters for AssignmentRoles, set apart from the other two lists.
        /// </summary>
        [DataMember]
        public int AssignmentRoleTotalCount { get; set; }

        [DataMember]
        public int AssignmentRoleBatchCount { get; set; }

        [DataMember]
        public int AssignmentRoleIndex { get; set; }
    }
}
