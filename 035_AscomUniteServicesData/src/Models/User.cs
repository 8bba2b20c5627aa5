/*
 * Platform user entity holding identity, login credential, contact and device details. It also
 * holds collections of access right groups, messaging group memberships, organizations, device
 * addresses, RTLS badges, shared device types and current assignments. Each collection is a
 * read-only field created as an empty HashSet when the object is built and exposed through a
 * getter-only virtual property. Callers and EF therefore change membership by adding and removing
 * items, not by replacing the collection.
 */
using System.Collections.Generic;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class User : IAuditedEntity, IDataLinkExtension
    {
        /// <summary>
        /// Readonly and created per instance, so the matching property never returns null. Adding
        /// an item the set already holds leaves it unchanged.
        /// </summary>
        private readonly ICollection<AccessRightGroup> accessRightGroups = new HashSet<AccessRightGroup>();

        private readonly ICollection<MessagingGroupUser> messagingGroupUsers = new HashSet<MessagingGroupUser>();

        private readonly ICollection<Organization> organizations = new HashSet<Organization>();

        private readonly ICollection<DeviceAddress> deviceAddresses = new HashSet<DeviceAddress>();

        /// <summary>
        /// A separate set from deviceAddresses, even though both hold DeviceAddress, so owned and
        /// shared addresses stay in distinct collections.
        /// </summary>
        private readonly ICollection<DeviceAddress> sharedDeviceAddresses = new HashSet<DeviceAddress>();

        private readonly ICollection<RtlsBadge> rtlsBadges = new HashSet<RtlsBadge>();

        private readonly ICollection<DeviceTypeWithCategory> sharedDeviceTypeWithCategories = new HashSet<DeviceTypeWithCategory>();

        private readonly ICollection<CurrentlyAssignedUserWithRole> currentAssignments = new HashSet<CurrentlyAssignedUserWithRole>();

        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// EF checks this row version on every update or delete. A stale User instance fails to
        /// save instead of overwriting newer changes.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Limits both the column size and validation to 50 characters.
        /// </summary>
        [MaxLength(50)]
        public string Username { get; set; }

        public string PasswordHash { get; set; }

        public string PasswordSalt { get; set; }

        public string PasswordHash2 { get; set; }

        public string Title { get; set; }

        public int UusId { get; set; }

        [MaxLength(100)]
        public string CallId { get; set; }

        /// <summary>
        /// AllowEmptyStrings set to false makes validation reject null, empty and whitespace-only
        /// first names. The same rule applies to Lastname.
        /// </summary>
        [MaxLength(50)]
        [Required(AllowEmptyStrings = false)]
        public string Firstname { get; set; }

        [MaxLength(50)]
        [Required(AllowEmptyStrings = false)]
        public string Lastname { get; set; }

        public string Initials { get; set; }

        [Obsolete("Property SeqNo is longer used and will be removed in any future release")]
        public int SeqNo { get; set; }

        public string Sid { get; set; }

        public string MiddleName { get; set; }

        public string Pin { get; set; }

        public string PinHash { get; set; }

        public bool IsHidden { get; set; }

        /// <summary>
        /// Stored as datetime2 so the default DateTime value, below the range of SQL datetime, can
        /// still be saved for a user who was never blocked.
        /// </summary>
        [Column(TypeName = "datetime2")]
        public DateTime BlockedUntil { get; set; }

        public int FailedLoginAttempts { get; set; }

        public virtual Site Site { get; set; }

        public byte[] Image { get; set; }

        public string Url { get; set; }

        public bool ExistsOnModule { get; set; }

        /// <summary>
        /// A getter-only virtual property. EF proxies can override it, and it always hands out the
        /// same set created in the field above.
        /// </summary>
        public virtual ICollection<MessagingGroupUser> MessagingGroupUsers
        {
            get
            {
                return this.messagingGroupUsers;
            }
        }

        public virtual ICollection<AccessRightGroup> AccessRightGroups
        {
            get
            {
                return this.accessRightGroups;
            }
        }

        public virtual ICollection<Organization> Organizations
        {
            get
            {
                return this.organizations;
            }
        }

        public virtual ICollection<DeviceAddress> DeviceAddresses
        {
            get
            {
                return this.deviceAddresses;
            }
        }

        public virtual ICollection<RtlsBadge> RtlsBadges
        {
            get
            {
                return this.rtlsBadges;
            }
        }

        public virtual ICollection<DeviceTypeWithCategory> SharedDeviceTypeWithCategories
        {
            get
            {
                return this.sharedDeviceTypeWithCategories;
            }
        }

        public virtual ICollection<DeviceAddress> SharedDeviceAddresses
        {
            get
            {
                return this.sharedDeviceAddresses;
            }
        }

        public string EmployeeId { get; set; }

        public virtual CompetenceTitle CompetenceTitle { get; set; }

        /// <summary>
        /// Validation checks the address format only when a value is present, so a null email
        /// passes.
        /// </summary>
        [EmailAddress]
        public string EmailAddress { get; set; }

        public string SipId { get; set; }

        public string SipPassword { get; set; }

        public virtual UserAvailabilityInfo AvailabilityInfo { get; set; }

        public bool HasCollaborationClaim { get; set; }

        /// <summary>
        /// NumericalUserId is stored as a string capped at 25 characters.
        /// </summary>
        [MaxLength(25)]
        public string NumericalUserId { get; set; }

        /// <summary>
        /// Exposes the current assignment set in the same way as the other collections. It starts
        /// empty and has no setter.
        /// </summary>
        public virtual ICollection<CurrentlyAssignedUserWithRole> CurrentAssignments
        {
            get
            {
                return this.currentAssignments;
            }
        }
    }
}
