/*
 * Entity Framework entity staging one user read during an Active Directory sync. It holds names,
 * contact and login fields, device numbers, and import status and time. It links to device types,
 * organizations, access right groups, directory groups and settings groups.
 * SyncActiveDirectoryUserQueryResult in QueryResults.cs carries many of the same field names, but
 * with single ids where this entity has collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class SyncActiveDirectoryUser : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// AccountNameWindows is an int, unlike the string AccountName.
        /// </summary>
        public int AccountNameWindows { get; set; }

        public string AccountName { get; set; }

        public string UserName { get; set; }

        public string DisplayName { get; set; }

        public string Email { get; set; }

        public string CardNumber { get; set; }

        public string Comment { get; set; }

        public string PinCode { get; set; }

        public string AdditionalDescription { get; set; }

        public string AccessMode { get; set; }

        /// <summary>
        /// DeviceTypeWithCategory is linked three ways: primary, secondary and a shared set. Each
        /// is a separate relationship.
        /// </summary>
        public virtual DeviceTypeWithCategory DeviceTypeWithCategory { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// Nullable, so a row can have no last import time.
        /// </summary>
        public DateTime? LastImport { get; set; }

        public string PasswordHash { get; set; }

        public string PasswordSalt { get; set; }

        public byte[] Thumbnail { get; set; }

        public string NumberAddress { get; set; }

        public string StatusDescription { get; set; }

        /// <summary>
        /// SipId, SipPassword and Pin are each capped at 50 characters.
        /// </summary>
        [MaxLength(50)]
        public string SipId { get; set; }

        [MaxLength(50)]
        public string SipPassword { get; set; }

        [MaxLength(50)]
        public string Pin { get; set; }

        public string SecondaryNumberAddress { get; set; }

        public virtual DeviceTypeWithCategory SecondaryDeviceTypeWithCategory { get; set; }

        public string NumericalUserId { get; set; }

        public string CallId { get; set; }

        public string EmployeeId { get; set; }

        public string FirstName { get; set; }

        public string Initials { get; set; }

        public string LastName { get; set; }

        public string MiddleName { get; set; }

        public string SidAd { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// All five collections start empty on a new instance, so adding to them needs no null
        /// check.
        /// </summary>
        public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();

        public virtual ICollection<AccessRightGroup> AccessRightGroups { get; set; } = new HashSet<AccessRightGroup>();

        public virtual ICollection<ActiveDirectoryGroup> ActiveDirectoryGroups { get; set; } = new HashSet<ActiveDirectoryGroup>();

        public virtual ICollection<DeviceTypeWithCategory> SharedDeviceTypesWithCategory { get; set; } = new HashSet<DeviceTypeWithCategory>();

        public virtual ICollection<MessagingGroup> SettingsGroups { get; set; } = new HashSet<MessagingGroup>();
    }
}
