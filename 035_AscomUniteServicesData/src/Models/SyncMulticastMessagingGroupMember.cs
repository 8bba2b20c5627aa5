/*
 * Entity Framework entity for one member of a SyncMulticastMessagingGroup, with a type, serialized
 * data, a call id and a module member id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class SyncMulticastMessagingGroupMember : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Type { get; set; }

        public string SerializedData { get; set; }

        /// <summary>
        /// A member cannot be saved without its group.
        /// </summary>
        [Required]
        public virtual SyncMulticastMessagingGroup SyncMulticastMessagingGroup { get; set; }

        public string CallId { get; set; }

        public string ModuleMessagingGroupMemberId { get; set; }
    }
}
