/*
 * Maps one EHR element to a message field, optionally through a translation table. It carries
 * static value, prefix, postfix, maximum length, data type and pre-processing settings, plus an
 * active flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("EhrManagement")]
    public class EhrMapping : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Concurrency token that the store changes on every write.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public int? DataType { get; set; }

        public bool IsActive { get; set; }

        public string PreProcessElement { get; set; }

        public string PreProcessTable { get; set; }

        public string MessageSegment { get; set; }

        /// <summary>
        /// All three navigations are optional, so a mapping may exist with any of them unset.
        /// </summary>
        public virtual EhrMessageField EhrMessageField { get; set; }

        public virtual EhrTranslationTable EhrTranslationTable { get; set; }

        public virtual EhrElement EhrElement { get; set; }

        public bool IsStatic { get; set; }

        public int? MaxLength { get; set; }

        public string Postfix { get; set; }

        public string Prefix { get; set; }

        public string StaticValue { get; set; }
    }
}
