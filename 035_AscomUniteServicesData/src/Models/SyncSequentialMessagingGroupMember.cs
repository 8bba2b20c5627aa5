/*
 * Entity Framework entity for one member of a SyncSequentialMessagingGroup, identified by a
 * serialized descriptor id and type, a call id and a module member id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class SyncSequentialMessagingGroupMember : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string UnitComponentDescriptorSerializedIdentifier { get; set; }

        public string UnitComponentDescriptorType { get; set; }

        /// <summary>
        /// A member cannot be saved without its group.
        /// </summary>
        [Required]
        public virtual SyncSequentialMessagingGroup SyncSequentialMessagingGroup { get; set; }

        public string CallId { get; set; }

        public string ModuleMessagingGroupMemberId { get; set; }
    }
}
