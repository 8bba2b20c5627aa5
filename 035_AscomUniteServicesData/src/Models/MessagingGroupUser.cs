/*
 * Links a user to a messaging group under its own key, with the member id the module uses; nothing
 * in this model stops duplicate pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class MessagingGroupUser : IAuditedEntity
    {

        public int Id { get; set; }

        public virtual MessagingGroup MessagingGroup { get; set; }

        public virtual User User { get; set; }

        public string ModuleMessagingGroupMemberId { get; set; }
    }
}
