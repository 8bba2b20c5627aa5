/*
 * EF entity in the Platform schema for a category of a module. It has broadcast and multicast
 * flags, address and service fields, an extension, and composite support through a string of
 * parts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class Category : IAuditedEntity
    {
        public bool Broadcast { get; set; }

        public bool Multicast { get; set; }

        public virtual Module Module { get; set; }

        public bool IsComposite { get; set; }

        /// <summary>
        /// The parts are held as one string; nothing in this class parses or checks them against
        /// IsComposite.
        /// </summary>
        public string CompositeParts { get; set; }

        public int Id { get; set; }

        public string? Ip { get; set; }

        public int ModuleCategoryId { get; set; }

        public string? Name { get; set; }

        public string? Service { get; set; }

        /// <summary>
        /// Plain nullable bytes, not marked as a row version or concurrency token.
        /// </summary>
        public byte[]? Timestamp { get; set; }

        public string Extension { get; set; }
    }
}
