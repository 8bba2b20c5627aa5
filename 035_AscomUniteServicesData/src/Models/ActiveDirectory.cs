/*
 * EF entity in the Platform schema for an Active Directory connection of a site. It holds the
 * domain, controller, container, user name and password bytes, a set of flags that each switch one
 * setting on, and an optimistic-concurrency row version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ActiveDirectory : IAuditedEntity
    {
        /// <summary>
        /// Identity key: the database assigns it on insert, so new instances leave it at 0.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Domain { get; set; }

        public string DomainController { get; set; }

        public virtual Site Site { get; set; }

        public string DomainContainer { get; set; }

        public string Username { get; set; }

        /// <summary>
        /// Stored as a byte array rather than a string.
        /// </summary>
        public byte[] Password { get; set; }

        public bool EnableAutomaticSync { get; set; }

        public bool EnableOrganizationSetting { get; set; }

        public bool EnableAccessRightsSetting { get; set; }

        public bool EnableDeviceTypeSetting { get; set; }

        public bool EnableTitleSetting { get; set; }

        public bool UseSecureSocketLayer { get; set; }

        public virtual ActiveDirectorySourceKindEnum ActiveDirectorySourceKind { get; set; }

        public bool EnableSharedDeviceTypesWithCategorySetting { get; set; }

        public bool EnablePinSetting { get; set; }

        public bool EnableNumericalUserIdSetting { get; set; }

        public bool EnableSettingsGroups { get; set; }

        public int DomainContextType { get; set; }

        public virtual ActiveDirectoryImportInitialsModeEnum EnableInitialSetting { get; set; }

        /// <summary>
        /// Row version: EF adds it to the WHERE clause of updates and deletes. If the row changed
        /// after it was read, SaveChanges throws a concurrency exception. The column is named
        /// RowVersion while the property is named Timestamp.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        [Column("RowVersion")]
        public byte[] Timestamp { get; set; }
    }
}
