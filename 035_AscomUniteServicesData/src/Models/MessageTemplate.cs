/*
 * Stores a named message template in the Platform schema as required JSON text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class MessageTemplate : IAuditedGuidEntity, IDataLinkGuidExtension
    {
        [Required]
        public string Json { get; set; }

        /// <summary>
        /// The database does not generate this key, so the Guid must be set before insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
