/*
 * Entity Framework entity staging a broadcast messaging group for sync. It holds a name, call id,
 * description, data and module ids, and is tied to a required Module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class SyncBroadcastMessagingGroup : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Description { get; set; }

        public string CallId { get; set; }

        public string Name { get; set; }

        public string Data { get; set; }

        /// <summary>
        /// The group cannot be saved without its Module.
        /// </summary>
        [Required]
        public virtual Module Module { get; set; }

        public string ModuleMessagingGroupId { get; set; }

        public string ModuleCategoryIds { get; set; }
    }
}
