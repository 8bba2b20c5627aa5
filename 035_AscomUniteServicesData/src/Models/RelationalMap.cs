/*
 * Entity Framework entity that pairs a left and a right relation value under a required MapOwner
 * and Organization, tagged with a MapKind.
 */
using System;
using Ascom.Unite.Services.DataContracts;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("RelationalMapping")]
    public class RelationalMap : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// RelationLeft is a string while RelationLeftIdentifier is an int, and the class does not
        /// derive either from the other.
        /// </summary>
        public string RelationLeft { get; set; }

        public string RelationRight { get; set; }

        public int RelationLeftIdentifier { get; set; }

        [Required]
        public virtual MapOwner Owner { get; set; }

        [Required]
        public virtual Organization Organization { get; set; }

        public string AscomId { get; set; }

        /// <summary>
        /// EF stores the MapKind enum as its underlying integer.
        /// </summary>
        public MapKind Kind { get; set; }

        public string RemoteId { get; set; }
    }
}
