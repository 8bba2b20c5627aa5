/*
 * Entity Framework entity linking a messaging group to one of its members, where the member is
 * itself a MessagingGroup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class RelatedMessagingGroup : IAuditedEntity
    {

        public int Id { get; set; }

        public virtual MessagingGroup MessagingGroup { get; set; }

        /// <summary>
        /// This has the same type as MessagingGroup, so EF treats the two as separate
        /// relationships, each with its own foreign key.
        /// </summary>
        public virtual MessagingGroup MessagingGroupMember { get; set; }

        public string ModuleMessagingGroupMemberId { get; set; }

        public bool IsMessagingGroup { get; set; }
    }
}
