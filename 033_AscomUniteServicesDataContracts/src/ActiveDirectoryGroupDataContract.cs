/*
 * Describes one directory group: the attribute names used for call id, SIP id, numerical user id,
 * PIN and competence credentials, and the default device types, organizations, access-right groups
 * and settings groups. It also holds extra device entries and the state, time, result text and
 * counters of its import.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ActiveDirectoryGroupDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public ActiveDirectoryDataContract ActiveDirectory { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public CallIdAttributeContainerDataContract CallIdAttributeContainer { get; set; }

        /// <summary>
        /// Uses the same container type as CallIdAttributeContainer, so both ids are described in
        /// the same shape.
        /// </summary>
        [DataMember]
        public CallIdAttributeContainerDataContract SipIdAttributeContainer { get; set; }

        [DataMember]
        public string NumericalUserIdAttribute { get; set; }

        [DataMember]
        public string PinAttribute { get; set; }

        [DataMember]
        public string CompetenceCredentialsAttribute { get; set; }

        [DataMember]
        public ActiveDirectoryImportStateDataContract State { get; set; }

        /// <summary>
        /// Nullable, so an unset value serializes as nil rather than as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? LastImport { get; set; }

        [DataMember]
        public string ResultDescription { get; set; }

        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public int CurrentCount { get; set; }

        [DataMember]
        public DeviceTypeWithCategoryDataContract DefaultDeviceTypeCategory { get; set; }

        [DataMember]
        public ICollection<DeviceTypeWithCategoryDataContract> DefaultSharedDeviceTypesWithCategory { get; set; }

        [DataMember]
        public ICollection<OrganizationDataContract> DefaultOrganizations { get; set; }

        /// <summary>
        /// Holds full AccessRightGroupDataContract objects, not the mini shape, so each entry
        /// brings its role associations and endpoint along.
        /// </summary>
        [DataMember]
        public ICollection<AccessRightGroupDataContract> DefaultAccessRightGroups { get; set; }

        [DataMember]
        public ICollection<MessagingGroupDataContract> SettingsGroups { get; set; }

        [DataMember]
        public bool SyncTitleWithActiveDirectory { get; set; }

        [DataMember]
        public bool SyncThumbnailWithActiveDirectory { get; set; }

        /// <summary>
        /// Each entry pairs another call id attribute container with a device type.
        /// </summary>
        [DataMember]
        public ICollection<ActiveDirectoryGroupExtraDeviceDataContract> ExtraDevices { get; set; }
    }
}
