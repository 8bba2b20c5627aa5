/*
 * Names the owner of a relational map in the RelationalMapping schema: a module name, a Guid
 * identifier and a Guid map version.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("RelationalMapping")]
    public class MapOwner : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public string Module { get; set; }

        public Guid Identifier { get; set; }

        /// <summary>
        /// A Guid has no order, so map versions can be compared only for equality, not as newer or
        /// older.
        /// </summary>
        public Guid MapVersion { get; set; }

        public string Name { get; set; }
    }
}
