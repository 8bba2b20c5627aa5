/*
 * EF entity in the Platform schema for one Active Directory group under a connection. It tracks
 * sync state, progress counts, the last import time and its result description. It also holds the
 * defaults linked to the group: access right groups, organizations, shared device types with
 * category, a default device type and settings groups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ActiveDirectoryGroup : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Group { get; set; }

        public virtual ActiveDirectory ActiveDirectory { get; set; }

        public int CallIdAttributeContainer { get; set; }

        /// <summary>
        /// Holds the int values of ActiveDirectoryGroupState. Only NeverSynced (0) is named there,
        /// and 0 is also the value of a newly created entity.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Values stored in State; numerically equal to ActiveDirectoryImportStateDataContract.
        /// </summary>
        public static class ActiveDirectoryGroupState
        {
            public const int NeverSynced = 0;
        }

        /// <summary>
        /// Nullable: null when no import time has been recorded.
        /// </summary>
        public DateTime? LastImport { get; set; }

        public string ResultDescription { get; set; }

        public int TotalCount { get; set; }

        public int CurrentCount { get; set; }

        public virtual DeviceTypeWithCategory DefaultDeviceTypeCategory { get; set; }

        public bool SyncTitleWithActiveDirectory { get; set; }

        public bool SyncThumbnailWithActiveDirectory { get; set; }

        public int SipIdAttributeContainer { get; set; }

        public string NumericalUserIdAttribute { get; set; }

        public string PinAttribute { get; set; }

        /// <summary>
        /// All four collections start as empty HashSets, so code can add to a new group without a
        /// null check.
        /// </summary>
        public virtual ICollection<AccessRightGroup> DefaultAccessRightGroups { get; set; } = new HashSet<AccessRightGroup>();

        public virtual ICollection<Organization> DefaultOrganizations { get; set; } = new HashSet<Organization>();

        public virtual ICollection<DeviceTypeWithCategory> DefaultSharedDeviceTypesWithCategory { get; set; } = new HashSet<DeviceTypeWithCategory>();

        public string GroupName { get; set; }

        public virtual ICollection<MessagingGroup> SettingsGroups { get; set; } = new HashSet<MessagingGroup>();

        /// <summary>
        /// Concurrency token mapped to the RowVersion column: an update of a row changed since it
        /// was read fails with a concurrency exception.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        [Column("RowVersion")]
        public byte[] Timestamp { get; set; }
    }
}
